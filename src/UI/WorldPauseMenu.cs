/*
 * Pause overlay. Open pauses the TimeModule under the key "WorldPauseMenu" and pushes this menu as
 * modal. Close unpauses with the same key and pops the modal before the base close runs. Continue
 * returns to the in-world HUD, and Home posts ExitToStartMenuEvent, each after asking the
 * UIManager to close this menu.
 */
using GalriTec.Common.Attributes;
using GalriTec.Common.Base;
using GalriTec.Common.Core.UIManager;
using GalriTec.Common.Linker;
using GalriTec.GameApplications;
using GalriTec.GameWorld;
using GalriTec.GameWorld.Modules;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GalriTec.UI
{
    [ResourceConfig("Prefabs/UI/WorldPauseMenu.prefab")]
    public class WorldPauseMenu : UIMenu
    {
        private Linker _linker;

        #region Auto Link Element

        private Button _continueButtonButton;

        private Button _settingButtonButton;

        private Button _homeButtonButton;

        #endregion

        protected override void Awake()
        {
            base.Awake();
            AutoLink();
        }

        private void AutoLink()
        {
            _linker = GetComponent<Linker>();

            _continueButtonButton = _linker.GetComponent<Button>("ContinueButton");

            _settingButtonButton = _linker.GetComponent<Button>("SettingButton");

            _homeButtonButton = _linker.GetComponent<Button>("HomeButton");

            _continueButtonButton.onClick.AddListener(OnClickContinueButton);

            _settingButtonButton.onClick.AddListener(OnClickSettingButton);

            _homeButtonButton.onClick.AddListener(OnClickHomeButton);
        }

        public override void Open()
        {
            base.Open();
            // The same key string in Pause and UnPause pairs this pause with its release.
            TimeModule.Instance.Pause("WorldPauseMenu");
            UIManager.Instance.PushModelMenu(this);
        }

        public override void Close()
        {
            // Close undoes Open's steps in reverse order: unpause, pop the modal, then run the
            // base close.
            TimeModule.Instance.UnPause("WorldPauseMenu");
            UIManager.Instance.PopModelMenu();
            base.Close();
        }

        private void OnClickContinueButton()
        {
            UIManager.Instance.CloseMenu(this);
            UIManager.Instance.OpenSingleMenuAsync<WorldMenu>();
        }

        private void OnClickSettingButton()
        {
        }

        private void OnClickHomeButton()
        {
            UIManager.Instance.CloseMenu(this);
            GameApplication.EventDispatcher.PostEvent(new ExitToStartMenuEvent());
        }
    }
}
