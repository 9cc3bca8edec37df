/*
 * Base component for objects that take part in saving. While the object is active, its DoLoadSave
 * and DoUpdateSave methods are added to the SaveManager singleton's delegates of the same names,
 * and they are removed again when the object is disabled or destroyed. Subclasses override those
 * two methods to write their entries and read them back.
 */
using UnityEngine;

/// <summary>
/// Template for saves. Add this to your gameelement to get the save methods.
/// Use the methods below to assigne your save events.
/// Pseudo Code
/// void SaveMethodToRegister() {
/// ...code to assigne values to the savemanager
/// }
/// </summary>

public class SaveBasic : MonoBehaviour {

	/// <summary>
    /// Add the following codelines in your class and assigne within your method your save entries.
    /// Assigned vars are overwritten if you already saved this within a previous save operation.
    /// The values are saved into a file while the method 'save' is called in the savemanager.
    /// </summary>
	bool subscribedOnSave = false;
	/// <summary>
	/// OnEnable runs before Start on first activation, so Start normally finds the flag already set
	/// and returns; it subscribes only if OnEnable did not. Both methods need SaveManager.Instance
	/// to be set already by a SaveManager's Awake.
	/// </summary>
	protected virtual void Start () 
	{
		if (subscribedOnSave) 
			return;
		SaveManager.Instance.DoLoadSave += DoLoadSave; 
		SaveManager.Instance.DoUpdateSave += DoUpdateSave;
        subscribedOnSave = true;
	}
	protected virtual void OnEnable () 
	{
		if (subscribedOnSave) return;
		SaveManager.Instance.DoLoadSave += DoLoadSave; 
		SaveManager.Instance.DoUpdateSave += DoUpdateSave; 
		subscribedOnSave=true;
		
	}
	protected virtual void OnDisable () 
	{
		if (!subscribedOnSave) return;
		SaveManager.Instance.DoLoadSave -= DoLoadSave; 
		SaveManager.Instance.DoUpdateSave -= DoUpdateSave;
		subscribedOnSave=false;
	}
	/// <summary>
	/// After OnDisable has unsubscribed, the flag is false, so this returns without removing the
	/// handlers a second time.
	/// </summary>
	protected virtual void OnDestroy () 
	{	
		if (!subscribedOnSave) return;
		SaveManager.Instance.DoLoadSave -= DoLoadSave; 
		SaveManager.Instance.DoUpdateSave -= DoUpdateSave; 
		subscribedOnSave=false;
	}

	public virtual void DoUpdateSave()
	{
		
	}
	public virtual void DoLoadSave()
	{
		
	}
}
