/*
 * Rebuilds the ranking list on each call. Rows from the previous call are destroyed, then one row
 * per time is cloned from the prefab under the root. Rows are numbered from 1 in the list's own
 * order, with an empty player name.
 */
using System.Collections.Generic;
using GalriTec.Common.Core.UIManager;
using UnityEngine;
using UnityEngine.UI;

namespace GalriTec.UI.WorldFinish
{
    public class RankingListUI : MonoBehaviour
    {
        [SerializeField] private RankingLineItem _rankingLineItemPrefab;
        [SerializeField] private Transform _rankingRoot;

        private List<RankingLineItem> _rankingItems = new List<RankingLineItem>();

        public void InitRankingList(List<float> completeTimes)
        {
            // 清空之前的排名项
            for (int i = 0; i < _rankingItems.Count; i++)
            {
                Destroy(_rankingItems[i].gameObject);
            }

            _rankingItems.Clear();

            var index = 1;
            foreach (var time in completeTimes)
            {
                var go = Instantiate(_rankingLineItemPrefab.gameObject, _rankingRoot);
                // The clone is activated explicitly, so an inactive prefab template still yields
                // visible rows.
                go.SetActive(true);
                var lineItem = go.GetComponent<RankingLineItem>();
                lineItem.SetRankingLine(index++, time, "");
                _rankingItems.Add(lineItem);
            }
        }
    }
}
