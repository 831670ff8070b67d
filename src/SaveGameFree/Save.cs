/*
 * A MonoBehaviour that loads SaveData in JSON format from the file named by fileName as soon as it
 * wakes, and logs each save and load event. Handlers are subscribed before Initialize and Load
 * run, so the load itself is logged. They are removed in OnDestroy, so the static Saver events
 * stop referring to the destroyed component.
 */
using SaveGameFree.Serializers;
using UnityEngine;
using UnityEngine.UI;

namespace SaveGameFree
{
    public class Save : MonoBehaviour
    {
        public SaveData saveData;

        public string fileName = "saveData";

        void Awake ()
        {
            Saver.OnSaved += Saver_OnSaved;
            Saver.OnLoaded += Saver_OnLoaded;

            saveData = new SaveData();
            
            Saver.Initialize(FormatType.JSON);
            saveData = Saver.Load<SaveData>(fileName);
        }

        void OnDestroy ()
        {
            Saver.OnSaved -= Saver_OnSaved;
            Saver.OnLoaded -= Saver_OnLoaded;
        }

        private void Saver_OnLoaded(object obj)
        {
            Debug.Log ("Loaded Successfully: " + obj.ToString ());
        }

        private void Saver_OnSaved(object obj)
        {
            Debug.Log ("Saved Succesfully: " + obj.ToString ());
        }

    }
}
