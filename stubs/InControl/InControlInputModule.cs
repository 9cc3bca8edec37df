// Stand-in for InControl's InControlInputModule: the UI input module that holds the submit, cancel and move actions; it keeps their set updated each frame.
using UnityEngine.EventSystems;

namespace InControl
{
    public class InControlInputModule : BaseInputModule
    {
        public PlayerAction SubmitAction;
        public PlayerAction CancelAction;
        public PlayerTwoAxisAction MoveAction;

        // Reading the actions runs their set's once-per-frame update, so listening for a binding
        // goes on even in frames in which nothing else reads the set. No UI events are sent.
        private void Update()
        {
            Process();
        }

        public override void Process()
        {
            if (SubmitAction != null) { bool unused = SubmitAction.IsPressed; }
            if (CancelAction != null) { bool unused = CancelAction.IsPressed; }
        }
    }
}
