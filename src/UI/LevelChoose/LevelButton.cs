/*
 * Holds the parts of one level button: its clickable button, number label and stars.
 */
using GalriTec.UI.WorldFinish;
using UnityEngine;
using UnityEngine.UI;

namespace GalriTec.UI.LevelChoose
{
    public class LevelButton : MonoBehaviour
    {
        public Button Button;
        public Text LevelIndexText;
        public StarsUI StarsUI;
    }
}
