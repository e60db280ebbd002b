/*
 * Fills one ranking row: the index with a trailing dot, the time split by TimeUtility into
 * minutes, seconds and fraction joined with a colon and a dot, and the player name.
 */
using GalriTec.Common.Utility;
using UnityEngine;
using UnityEngine.UI;

namespace GalriTec.UI.WorldFinish
{
    public class RankingLineItem : MonoBehaviour
    {
        public Text IndexText;
        public Text TimeText;
        public Text PlayerNameText;

        public void SetRankingLine(int index, float time, string playerName)
        {
            IndexText.text = index.ToString() + ".";
            TimeUtility.GetFormatTime(time, out var mm, out var ss, out var ms);
            TimeText.text = mm + ":" + ss + "." + ms;
            PlayerNameText.text = playerName;
        }
    }
}
