/*
 * Start menu whose Awake looks up four buttons by name through the Linker on the same object and
 * wires each to a click handler. The story button opens the level-choose menu and closes this one,
 * and the exit button quits through GameApplication. The setting and continue handlers only log.
 */
using GalriTec.Common.Attributes;
using GalriTec.Common.Base;
using GalriTec.Common.Core.UIManager;
using GalriTec.Common.Linker;
using GalriTec.GameApplications;
using GalriTec.UI.LevelChoose;
using UnityEngine;
using UnityEngine.UI;

namespace GalriTec.UI
{
    [ResourceConfig("Prefabs/UI/StartMenu.prefab")]
    public class StartMenu : UIMenu
    {
        private Linker _linker;

        #region Auto Link Element

        private Button _settingButtonButton;

        private Button _storyButtonButton;

        private Button _continueStoryButtonButton;

        private Button _exitGameButtonButton;

        #endregion

        protected override void Awake()
        {
            base.Awake();
            // Linking runs after the base Awake, so the UIMenu's own setup is done first.
            AutoLink();
        }

        private void AutoLink()
        {
            _linker = GetComponent<Linker>();

            // Each lookup name must match an element name the Linker holds.
            _settingButtonButton = _linker.GetComponent<Button>("SettingButton");

            _storyButtonButton = _linker.GetComponent<Button>("StoryButton");

            _continueStoryButtonButton = _linker.GetComponent<Button>("ContinueStoryButton");

            _exitGameButtonButton = _linker.GetComponent<Button>("ExitGameButton");

            _settingButtonButton.onClick.AddListener(OnClickSettingButton);

            _storyButtonButton.onClick.AddListener(OnClickStoryButton);

            _continueStoryButtonButton.onClick.AddListener(OnClickContinueStoryButton);

            _exitGameButtonButton.onClick.AddListener(OnClickExitGameButton);
        }

        private void OnClickSettingButton()
        {
            Debug.Log("Click Setting Button");
        }

        private void OnClickStoryButton()
        {
            // The open call isn't awaited, so closing the start menu doesn't wait for the
            // level-choose menu to finish opening.
            UIManager.Instance.OpenSingleMenuAsync<LevelChooseMenu>();
            UIManager.Instance.CloseSingleMenu<StartMenu>();
        }

        private void OnClickContinueStoryButton()
        {
            Debug.Log("Click Continue Story Button");
        }

        private void OnClickExitGameButton()
        {
            GameApplication.Quit();
        }
    }
}
