/*
 * Keeps a registry of instantiated UIMenu objects by type, and a stack of modal menus layered over
 * one shared backdrop canvas. Menus are instantiated from the Addressables key named by
 * ResourceConfigAttribute on their class and registered under their type. They are opened and
 * closed through UIMenu's IsOpen guard and released to Addressables when destroyed. For modal use
 * the caller pushes an already created menu, which gets the highest sorting order just above the
 * backdrop, and pops it later.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GalriTec.Common.Attributes;
using GalriTec.Common.Base;
using GalriTec.Common.Core.GameAssetsManager;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace GalriTec.Common.Core.UIManager
{
    /// <summary>
    /// UI管理器，控制管理界面类型的管理
    /// </summary>
    [AutoSingleton]
    public class UIManager : MonoSingleton<UIManager>
    {
        /// <summary>
        /// Base sorting order; modal layers use values just above it that grow with stack depth.
        /// </summary>
        private const int ModelMenuBeginOrderIndex = 1000;
        
        /// <summary>
        /// Keyed by the generic type used at creation, so TryGetMenu&lt;T&gt; finds only menus
        /// registered under exactly T, not under a subclass.
        /// </summary>
        private readonly Dictionary<Type, List<UIMenu>> _typeToMenus = new();
        private readonly Stack<UIMenu> _modelMenuStack = new();
        private int ModelMenuTopOrder => ModelMenuBeginOrderIndex + _modelMenuStack.Count;
        
        private Canvas _modelCanvas;
        /// <summary>
        /// 设置一个背景的层级位置为倒数第二
        /// </summary>
        private Canvas ModelCanvas
        {
            get
            {
                // The backdrop is loaded from Resources and instantiated once, on first use, then
                // reused for every modal layer.
                if (_modelCanvas == null)
                {
                    var modelCanvasPrefab = Resources.Load<GameObject>("ModelCanvas");
                    if (modelCanvasPrefab == null)
                    {
                        Debug.LogError("Resources 文件夹中找不到模态背景预制体资源 : ModelCanvas");
                    }
                    var instance = Instantiate<GameObject>(modelCanvasPrefab);
                    _modelCanvas = instance.GetComponent<Canvas>();
                }
                return _modelCanvas;
            }
        }

        /// <summary>
        /// 打开的模态菜单，需要手动关闭
        /// </summary>
        public void PushModelMenu(UIMenu menu)
        {
            // Example: the first push makes the count 1, giving the menu order 1002 and the
            // backdrop 1001; a second push gives 1003 and 1002.
            _modelMenuStack.Push(menu);
            //最顶的菜单+1，说明另起一个菜单
            menu.Canvas.sortingOrder =  ModelMenuTopOrder + 1;
            //背景层级
            ModelCanvas.sortingOrder =  ModelMenuTopOrder;
            ModelCanvas.gameObject.SetActive(true);
        }
        
        /// <summary>
        /// 关闭上一个模态菜单
        /// </summary>
        public void PopModelMenu()
        {
            // Pop on an empty stack throws, so each call must follow a PushModelMenu; the popped
            // menu's canvas order and open state are left as they were.
            _modelMenuStack.Pop();
            if (_modelMenuStack.Count > 0)
            {
                // 唤起前一个菜单
                var topMenu = _modelMenuStack.Peek();
                // Popping from two menus to one resets the remaining menu to 1002 and the backdrop
                // to 1001, the values it had after its own push.
                topMenu.Canvas.sortingOrder =  ModelMenuTopOrder + 1;
                //背景层级
                ModelCanvas.sortingOrder =  ModelMenuTopOrder;
            }
            else
            {
                ModelCanvas.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 通过类型获取唯一菜单
        /// </summary>
        public bool TryGetMenu<T>(out T menu) where T : UIMenu
        {
            var type = typeof(T);
            if (_typeToMenus.TryGetValue(type, out var menuList) && menuList.Count > 0)
            {
                // When several menus share the type, the first one registered is returned.
                menu = menuList[0] as T;
                return true;
            }
            menu = null;
            return false;
        }
        
        /// <summary>
        /// 通过类型获取菜单列表
        /// </summary>
        public bool TryGetMenuList<T>(out List<T> menuList) where T : UIMenu
        {
            var type = typeof(T);
            // A new list is returned even on failure, so menuList is empty rather than null when
            // the result is false.
            menuList = new List<T>();
            if (_typeToMenus.TryGetValue(type, out var uiMenus) && uiMenus.Count > 0)
            {
                foreach (var uiMenu in uiMenus)
                {
                    menuList.Add(uiMenu as T);
                }

                return true;
            }
            return false;
        }

        private void AddMenu<T>(T menu) where T : UIMenu
        {
            var type = typeof(T);
            if (_typeToMenus.TryGetValue(type, out var menuList))
            {
                menuList.Add(menu);
                return;
            }

            _typeToMenus.Add(type, new List<UIMenu>(){menu});
        }

        private void RemoveMenu<T>(T menu) where T : UIMenu
        {
            // The menu's runtime type, so a menu passed as a base type is still found.
            var type = menu.GetType();
            if (_typeToMenus.TryGetValue(type, out var menuList))
            {
                menuList.Remove(menu);
            }
        }

        /// <summary>
        /// 打开一个唯一的菜单，如果不存在就创建
        /// </summary>
        public async Task<T> OpenSingleMenuAsync<T>() where T : UIMenu
        {
            // 找到一个唯一的菜单，如果没有找到，就创建
            if (!TryGetMenu<T>(out var menu))
            {
                // The new menu is registered before it opens, so the next call reuses it instead
                // of instantiating another.
                menu = await CreateMenuAsync<T>();
            }

            OpenMenu(menu);
            return menu;
        }

        /// <summary>
        /// 关闭一个唯一的菜单
        /// </summary>
        public void CloseSingleMenu<T>() where T : UIMenu
        {
            if (!TryGetMenu<T>(out var menu)) return;

            CloseMenu(menu);
        }
        
        public void OpenMenu<T>(T menu) where T : UIMenu
        {
            // The IsOpen check keeps Open from running again on a menu that is already open.
            if (!menu.IsOpen) menu.Open();
        }

        public void CloseMenu<T>(T menu) where T : UIMenu
        {
            if (menu.IsOpen) menu.Close();
        }

        /// <summary>
        /// 创建一个菜单
        /// </summary>
        public async Task<T> CreateMenuAsync<T>() where T : UIMenu
        {
            var menu = await InstantiateMenuAsync<T>();
            AddMenu(menu);
            return menu;
        }
        
        public void DestroyMenu<T>(T menu) where T : UIMenu
        {
            RemoveMenu(menu);
            ReleaseMenuInstance(menu);
        }
        
        async private Task<T> InstantiateMenuAsync<T>() where T : UIMenu
        {
            // T must carry ResourceConfigAttribute; its ResPath is the Addressables key that is
            // instantiated.
            var instance = await Addressables.InstantiateAsync(AttributeUtility.
                GetAttribute<ResourceConfigAttribute>(typeof(T)).ResPath);
            return instance.GetComponent<T>();
        }

        private void ReleaseMenuInstance<T>(T uiMenu) where T : UIMenu
        {
            // ReleaseInstance destroys the GameObject that InstantiateAsync created and drops its
            // Addressables reference.
            Addressables.ReleaseInstance(uiMenu.gameObject);
        }
    }
}
