/*
 * Keeps one PlayerSystem and its fixed array of maxPlayers player slots. Awake keeps the first
 * instance, disables any later ones and fills slot 0, which GetDefaultPlayer returns, so
 * maxPlayers must be at least 1. RequestFreePlayer hands out the first unassigned slot and marks
 * it as assigned.
 */
using UnityEngine;
using UnityEngine.UI;


public class PlayerSystem : MonoBehaviour
{
	public static PlayerSystem instance;
	private PlayerData[] players;
	public static PlayerData player;
	public int maxPlayers = 1;
	private int currentPlayers = 0;
	public bool listeningToNewPlayers = true;

	/// <summary>
	/// Returns null when every filled slot is already assigned.
	/// </summary>
	internal static PlayerData RequestFreePlayer()
	{
		for (int i = 0; i < instance.players.Length; i++)
		{
			if (instance.players[i] != null)
			{
				if (!instance.players[i].isAssigned)
				{
					instance.players[i].isAssigned = true;
					return instance.players[i];
				}
			}

		}
		return null;
	}

	public static PlayerData GetDefaultPlayer()
	{
		return instance.players[0];
	}

	private void Awake()
	{
		if (!instance)
			instance = this;
		else
		{
			this.enabled = false;
			return;
		}
		players = new PlayerData[maxPlayers];
		currentPlayers = 0;

		CreateDefaultPlayer();
	}

	public void CreateDefaultPlayer()
	{
		PlayerData pd = new PlayerData(0);
		players[0] = pd;
		player = pd;
	}

	void Update()
	{
	}

	private bool CheckIfPlayerCanJoin(int playerIndex = -1)
	{
		return true;
	}

	private bool isGamepadMode;

	internal static bool IsGamepad()
	{
		return instance.isGamepadMode;
	}


}
