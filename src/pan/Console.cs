/*
 * An in-game debug console. A quote or backquote key toggles the panel that is consoleText's
 * parent. CommitCommand splits the typed line on spaces and sends the first word as a Unity
 * SendMessage call to objectToSendMessageTo, with the second word as its argument. Output is
 * appended line by line to consoleText. The static Print goes to the last instance that ran Awake,
 * or to the Unity log when there is none.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace pan
{
    public class Console : MonoBehaviour
    {
        
        public Text consoleText;
        public InputField inputField;


        public static Console instance;

        public GameObject objectToSendMessageTo;

        void Awake()
        {
            Console.instance = this;
        }

        // Update is called once per frame
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Quote) || Input.GetKeyDown(KeyCode.DoubleQuote) || Input.GetKeyDown(KeyCode.BackQuote))
                ToggleConsoleVisibility();
        }

        void ToggleConsoleVisibility()
        {
            // Visibility is read from the parent object, not from consoleText itself, and
            // CommitCommand uses the same check to ignore input while the panel is hidden.
            bool shouldBeVisible = !consoleText.transform.parent.gameObject.activeSelf;
            consoleText.transform.parent.gameObject.SetActive(shouldBeVisible);

            if(shouldBeVisible)
            {
                FocusOnInputField();
            }
        }

        void FocusOnInputField()
        {
            // The selection is cleared and then set to the input field, so typing goes there after
            // toggling or committing.
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(inputField.gameObject);
        }

        public void CommitCommand()
        {

            if (!consoleText.transform.parent.gameObject.activeSelf)
                return;

            if (inputField.text == "")
                return;

            string command = inputField.text;
            string[] splitedCommand = inputField.text.Split(' ');

            if (objectToSendMessageTo != null)
            {
                try
                {
                    // Only the first two words are used: "give gold 10" sends give("gold") and
                    // drops the rest.
                    if (splitedCommand.Length > 1)
                        objectToSendMessageTo.SendMessage(splitedCommand[0], splitedCommand[1]);
                    else
                        if (splitedCommand.Length == 1)
                        objectToSendMessageTo.SendMessage(splitedCommand[0]);
                    else
                        objectToSendMessageTo.SendMessage(command);

                }
                catch
                {
                    // Any exception raised by the SendMessage call is caught here and reported in
                    // the console instead of propagating.
                    print("Message " + splitedCommand[0] + " not recognized, or anything like that");
                }
            }
            else
                print("No object to send message to...");

            inputField.text = "";

            FocusOnInputField();
        }

        internal static void Print(string text)
        {
            if(instance == null)
            {
                Debug.Log("Console: "+text);
                return;
            }
            instance.print(text);
        }

        public void print(string text)
        {
            consoleText.text = consoleText.text + "\n" + text;
        }
    }
}
