/*
 * In-world HUD that links replay and pause buttons by name in Awake. Replay posts a
 * ReplyWorldEvent on the application-wide dispatcher, and pause closes this menu and opens the
 * pause menu.
 */
using GalriTec.Common.Attributes;
using GalriTec.Common.Base;
using GalriTec.Common.Core.UIManager;
using GalriTec.Common.Linker;
using GalriTec.GameApplications;
using UnityEngine;
using UnityEngine.UI;

namespace GalriTec.UI
{
    [ResourceConfig("Prefabs/UI/WorldMenu.prefab")]
    public class WorldMenu : UIMenu
    {
        private Linker _linker;

        #region Auto Link Element

        private Button _replayButtonButton;

        private Button _pauseButtonButton;

        private RectTransform _rightTopButtonsRectTransform;

        #endregion

        protected override void Awake()
        {
            base.Awake();
            AutoLink();
        }

        private void AutoLink()
        {
            _linker = GetComponent<Linker>();

            // Each lookup name must match an element name the Linker holds.
            _replayButtonButton = _linker.GetComponent<Button>("ReplayButton");

            _pauseButtonButton = _linker.GetComponent<Button>("PauseButton");

            _rightTopButtonsRectTransform = _linker.GetComponent<RectTransform>("RightTopButtons");

            _replayButtonButton.onClick.AddListener(OnClickReplayButton);

            _pauseButtonButton.onClick.AddListener(OnClickPauseButton);
        }

        private void OnClickReplayButton()
        {
            GameApplication.EventDispatcher.PostEvent(new ReplyWorldEvent());
        }

        private void OnClickPauseButton()
        {
            // The HUD is closed before the pause menu is requested, and the open call isn't
            // awaited.
            UIManager.Instance.CloseMenu(this);
            UIManager.Instance.OpenSingleMenuAsync<WorldPauseMenu>();
        }
    }
}
