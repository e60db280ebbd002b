/*
 * In-world timer display. BindWorld takes the time and time-score modules from a world, and until
 * then Update does nothing. After binding, each frame writes the elapsed time as text and redraws
 * a bar showing how much of the silver limit is left. The bar and border are gold while the time
 * is within the gold limit and silver up to the silver limit, and the bar hides beyond that.
 */
using GalriTec.Common.Attributes;
using GalriTec.Common.Core.UIManager;
using GalriTec.Common.Linker;
using GalriTec.Common.Utility;
using GalriTec.GameWorld;
using GalriTec.GameWorld.Modules;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace GalriTec.UI
{
    [ResourceConfig("Prefabs/UI/TimeMenu.prefab")]
    public class TimeMenu : UIMenu
    {
        private Linker _linker;

        #region Auto Link Element

        private TextMeshProUGUI _timeTextTextMeshProUGUI;

        private Image _backBoarderImage;

        private RectTransform _goldBackRectTransform;

        private Image _goldBackImage;

        private RectTransform _silverBackRectTransform;

        private Image _silverBackImage;

        private GameObject _timeBar;

        #endregion

        private TimeModule _timeModule;

        private TimeScoreModule _timeScoreModule;

        public Color GoldColor;
        public Color SilverColor;
        public int SecondsDecimalTextSize = 44;

        public void BindWorld(World world)
        {
            _timeModule = world.GetModule<TimeModule>();
            _timeScoreModule = world.GetModule<TimeScoreModule>();
        }

        protected override void Awake()
        {
            base.Awake();
            AutoLink();
            // Initial colours come from inspector fields after linking, so the border starts gold.
            _goldBackImage.color = GoldColor;
            _silverBackImage.color = SilverColor;
            _backBoarderImage.color = GoldColor;
        }

        private void AutoLink()
        {
            _linker = GetComponent<Linker>();

            _timeTextTextMeshProUGUI = _linker.GetComponent<TextMeshProUGUI>("TimeText");

            _backBoarderImage = _linker.GetComponent<Image>("BackBoarder");

            _goldBackRectTransform = _linker.GetComponent<RectTransform>("GoldBack");

            _goldBackImage = _linker.GetComponent<Image>("GoldBack");

            _silverBackRectTransform = _linker.GetComponent<RectTransform>("SilverBack");

            _silverBackImage = _linker.GetComponent<Image>("SilverBack");

            _timeBar = _linker.GetGameObject("TimeBar");
        }

        private void Update()
        {
            if (_timeModule == null)
            {
                return;
            }

            var time = _timeModule.Time;

            UpdateTimeText(time);

            UpdateTimeBar(time);
        }

        private void UpdateTimeText(float time)
        {
            TimeUtility.GetFormatTime(time, out var mm, out var ss, out var ms);
            // The fractional seconds are wrapped in a TextMeshPro size tag and shown at
            // SecondsDecimalTextSize.
            _timeTextTextMeshProUGUI.text = $"{mm}:{ss}<size={SecondsDecimalTextSize}>.{ms}</size>";
        }

        private void UpdateTimeBar(float time)
        {
            // Both ratios expect a positive SilverTime; with GoldTime 30 and SilverTime 60, time
            // 15 gives silverProgress 0.75 and goldProgress 0.5.
            var silverProgress = 1f - time / _timeScoreModule.SilverTime;
            var goldProgress = 1f - _timeScoreModule.GoldTime / _timeScoreModule.SilverTime;

            // In the gold band the gold fill reaches silverProgress while the silver fill stays at
            // goldProgress. At time 30 both are 0.5, so the silver fill carries on from there once
            // gold hides.
            if (time <= _timeScoreModule.GoldTime)
            {
                _backBoarderImage.color = GoldColor;
                _timeBar.SetActive(true);

                _goldBackImage.gameObject.SetActive(true);
                var gold = _goldBackRectTransform.anchorMax;
                gold.x = silverProgress;
                _goldBackRectTransform.anchorMax = gold;

                var silver = _silverBackRectTransform.anchorMax;
                silver.x = goldProgress;
                _silverBackRectTransform.anchorMax = silver;
            }
            else if (time <= _timeScoreModule.SilverTime)
            {
                // Between the two limits only the silver fill remains; with the same limits, time
                // 45 sets its anchorMax.x to 0.25.
                _backBoarderImage.color = SilverColor;
                _timeBar.SetActive(true);

                _goldBackImage.gameObject.SetActive(false);
                var silver = _silverBackRectTransform.anchorMax;
                silver.x = silverProgress;
                _silverBackRectTransform.anchorMax = silver;
            }
            else
            {
                // Past SilverTime the whole bar is hidden, while the border keeps its last colour.
                _timeBar.SetActive(false);
            }
        }
    }
}
