/*
 * Results menu shown after a world. SetMenu fills in the star count, the formatted finish time, a
 * best-score marker and the world's local ranking, and Open hides the next-world button when there
 * is no next world. Each button closes this menu, then posts an event for going home, replaying or
 * entering the next world.
 */
using GalriTec.Common.Attributes;
using GalriTec.Common.Base;
using GalriTec.Common.Core.UIManager;
using GalriTec.Common.Linker;
using GalriTec.Common.Utility;
using GalriTec.GameApplications;
using GalriTec.LevelSystem;
using UnityEngine;
using UnityEngine.UI;

namespace GalriTec.UI.WorldFinish
{
    [ResourceConfig("Prefabs/UI/WorldFinishMenu.prefab")]
    public class WorldFinishMenu : UIMenu
    {

        private Linker _linker;
        private Button _homeButtonButton;
        private Button _replayButtonButton;
        private Button _nextButtonButton;
        private StarsUI _starsStarsUI;
        private Text _currentTimeTextText;
        private GameObject _bestText;
        private RankingListUI _rankingListRankingListUI;

        protected override void Awake()
        {
            base.Awake();
            AutoLink();
        }

        public override void Open()
        {
            base.Open();

            // The as cast yields null when the current state is not a GameWorldState, so the
            // button is hidden in that case as well as for an empty name.
            if (string.IsNullOrEmpty((GameApplication.CurrentState as GameWorldState)?.NextWorldName))
            {
                _nextButtonButton.gameObject.SetActive(false);
            }
        }

        public override void Close()
        {
            base.Close();
        }

        public void SetMenu(int starCount, float time, bool isBestScore)
        {
            _starsStarsUI.SetStarActiveCount(starCount);

            string minute, second, secondsDecimal;
            // For example, parts "1", "05" and "23" with SecondsDecimalSize 20 give
            // "1:05<size=20>.23</size>", which draws the decimals smaller through rich text.
            TimeUtility.GetFormatTime(time, out minute, out second, out secondsDecimal);
            _currentTimeTextText.text = string.Format("{0}:{1}<size={2}>.{3}</size>", minute, second, SecondsDecimalSize, secondsDecimal);

            _bestText.SetActive(isBestScore);

            string worldName = GameApplication.ActiveWorld.WorldName;
            // The ranking is read for the active world's name, not for a name passed in.
            _rankingListRankingListUI.InitRankingList(Singleton<WorldDataManager>.Instance.GetWorldLocalRanking(worldName));
        }

        private void AutoLink()
        {
            _linker = GetComponent<Linker>();
            _homeButtonButton = _linker.GetComponent<Button>("HomeButton");
            _replayButtonButton = _linker.GetComponent<Button>("ReplayButton");
            _nextButtonButton = _linker.GetComponent<Button>("NextButton");
            _starsStarsUI = _linker.GetComponent<StarsUI>("Stars");
            _currentTimeTextText = _linker.GetComponent<Text>("CurrentTimeText");
            _bestText = _linker.GetGameObject("BestText");
            _rankingListRankingListUI = _linker.GetComponent<RankingListUI>("RankingList");

            _homeButtonButton.onClick.AddListener(OnClickHomeButton);
            _replayButtonButton.onClick.AddListener(OnClickReplayButton);
            _nextButtonButton.onClick.AddListener(OnClickNextButton);
        }

        /// <summary>
        /// Rich-text size used for the decimal part of the time.
        /// </summary>
        public int SecondsDecimalSize = 20;

        private void OnClickHomeButton()
        {
            // Closing happens before the event is posted, for all three buttons.
            UIManager.Instance.CloseMenu(this);
            GameApplication.EventDispatcher.PostEvent(new ExitToStartMenuEvent());
        }

        private void OnClickReplayButton()
        {
            UIManager.Instance.CloseMenu(this);
            GameApplication.EventDispatcher.PostEvent(new ReplyWorldEvent());
        }

        private void OnClickNextButton()
        {
            UIManager.Instance.CloseMenu(this);
            GameApplication.EventDispatcher.PostEvent(new EnterNextWorldEvent());
        }
    }
}
