/*
 * Level selection menu whose Awake looks up its title text and back button by name through a
 * Linker. The back button closes this menu and opens the start menu.
 */
using GalriTec.Common.Attributes;
using GalriTec.Common.Core.UIManager;
using GalriTec.Common.Linker;
using GalriTec.GameApplications;
using GalriTec.LevelSystem;
using UnityEngine;
using UnityEngine.UI;

namespace GalriTec.UI.LevelChoose
{
    [ResourceConfig("Prefabs/UI/LevelChooseMenu.prefab")]
    public class LevelChooseMenu : UIMenu
    {
        Linker _linker;
        Text _titleTextText;
        Button _backButtonButton;

        protected override void Awake()
        {
            base.Awake();
            AutoLink();
        }

        void AutoLink()
        {
            _linker = GetComponent<Linker>();
            _titleTextText = _linker.GetComponent<Text>("TitleText");
            _backButtonButton = _linker.GetComponent<Button>("BackButton");
            _backButtonButton.onClick.AddListener(OnClickBackButton);
        }

        void OnClickBackButton()
        {
            // Closes this menu before asking for StartMenu, which is opened asynchronously as a
            // single menu.
            UIManager.Instance.CloseMenu(this);
            UIManager.Instance.OpenSingleMenuAsync<StartMenu>();
        }
    }
}
