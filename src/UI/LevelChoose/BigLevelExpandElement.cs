/*
 * Expandable entry for one big level that builds a numbered button for each world name, shows each
 * world's earned stars whenever it is enabled, and posts an enter-world event when a button is
 * clicked. Expanding and shrinking only show or hide the button content.
 */
using GalriTec.Common.Base;
using GalriTec.Common.HorizontalScrollPanel;
using GalriTec.GameApplications;
using GalriTec.LevelSystem;
using System.Collections.Generic;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GalriTec.UI.LevelChoose
{
    public class BigLevelExpandElement : ExpandElement
    {
        public BigLevel BigLevel;
        public GameObject LevelButtonPrefab;
        public Transform ContentRoot;
        public Transform ButtonsRoot;
        
        private Dictionary<string, LevelButton> _worldNameToButtons = new Dictionary<string, LevelButton>();

        private void Awake()
        {
            // Buttons are numbered from 1 in the order of BigLevel.WorldNames.
            int levelIndex = 1;
            foreach (string worldName in BigLevel.WorldNames)
            {
                GameObject button = Instantiate(LevelButtonPrefab, ButtonsRoot);
                button.SetActive(true);
                LevelButton levelButton = button.GetComponent<LevelButton>();
                // A repeated world name makes Add throw after its button has already been created.
                _worldNameToButtons.Add(worldName, levelButton);
                levelButton.LevelIndexText.text = levelIndex.ToString();
                levelButton.Button.OnPointerClickAsObservable().Subscribe(data =>
                {
                    // Each iteration's worldName is its own variable, so every button posts its
                    // own world.
                    OnClickLevelButton(worldName);
                });
                levelIndex++;
            }
            ContentRoot.gameObject.SetActive(false);
        }

        private void OnEnable()
        {
            foreach (var item in _worldNameToButtons)
            {
                // Runs after Awake on the first enable, so the dictionary is already filled; star
                // counts refresh on every enable.
                int starCount = Singleton<WorldDataManager>.Instance.GetWorldStarCount(item.Key);
                item.Value.StarsUI.SetStarActiveCount(starCount);
            }
        }

        private void OnClickLevelButton(string worldName)
        {
            GameApplication.EventDispatcher.PostEvent(new EnterWorldEvent() { BigLevel = BigLevel, WorldName = worldName });
        }

        protected override void OnExpand()
        {
            ContentRoot.gameObject.SetActive(true);
        }

        protected override void OnShrink()
        {
            ContentRoot.gameObject.SetActive(false);
        }
    }

}
