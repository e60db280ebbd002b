/*
 * Binds a world's first two skills to two icons and turns pointer drags into skill use. On mobile,
 * a left and a right drag area each drive one skill. On desktop, one full drag area serves both:
 * the left mouse button drives the first skill and the right button the second. A drag claims
 * _curModule, moves a Ready skill to Running, and shows a direction arrow and a cancel area.
 * Ending the drag sends the skill to Cooling when InvokeSkill succeeds outside the cancel area,
 * and back to Ready otherwise.
 */
using System;
using GalriTec.Common.Attributes;
using GalriTec.Common.Core.UIManager;
using GalriTec.Common.Linker;
using GalriTec.GameApplications;
using GalriTec.GameWorld;
using GalriTec.GameWorld.Modules;
using GalriTec.SkillSystem;
using GalriTec.SkillSystem.Skills;
using Sirenix.OdinInspector;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GalriTec.UI.SkillUI
{
    [ResourceConfig("Prefabs/UI/SkillMenu.prefab")]
    public class SkillMenu : UIMenu
    {
        private Linker _linker;
        private SkillIcon _leftIconSkillIcon;
        private SkillIcon _rightIconSkillIcon;
        private Image _leftDragAreaImage;
        private Image _rightDragAreaImage;
        private Image _dragDirectionImgImage;
        private GameObject _centerLine;
        private Image _fullDragAreaImage;
        private RectTransform _cancelAreaRectTransform;
        private Image _cancelAreaImageImage;
        private Image _cancelBorderImage;
        private Image _dustbinIconImage;

        private DraggingControlModule _leftControlModule;
        private DraggingControlModule _rightControlModule;
        /// <summary>
        /// The one control module being dragged, or null. Only one skill can be dragged at a time,
        /// and every drag handler checks this field to ignore events that belong to another
        /// binding.
        /// </summary>
        [SerializeField, ReadOnly] private DraggingControlModule _curModule;
        private RectTransform _canvasRectTransform;

        /// <summary>
        /// Background and foreground colours of the cancel area, with the pointer inside it (Enter)
        /// and outside it (Exit).
        /// </summary>
        [SerializeField] private Color _cancelBackEnterColor;
        [SerializeField] private Color _cancelBackExitColor;
        [SerializeField] private Color _cancelFrontEnterColor;
        [SerializeField] private Color _cancelFrontExitColor;

        private void AutoLink()
        {
            _linker = GetComponent<Linker>();
            _leftIconSkillIcon = _linker.GetComponent<SkillIcon>("LeftIcon");
            _rightIconSkillIcon = _linker.GetComponent<SkillIcon>("RightIcon");
            _leftDragAreaImage = _linker.GetComponent<Image>("LeftDragArea");
            _rightDragAreaImage = _linker.GetComponent<Image>("RightDragArea");
            _dragDirectionImgImage = _linker.GetComponent<Image>("DragDirectionImg");
            _centerLine = _linker.GetGameObject("CenterLine");
            _fullDragAreaImage = _linker.GetComponent<Image>("FullDragArea");
            _cancelAreaRectTransform = _linker.GetComponent<RectTransform>("CancelArea");
            _cancelAreaImageImage = _linker.GetComponent<Image>("CancelAreaImage");
            _cancelBorderImage = _linker.GetComponent<Image>("CancelBorder");
            _dustbinIconImage = _linker.GetComponent<Image>("DustbinIcon");
        }

        protected override void Awake()
        {
            base.Awake();
            AutoLink();
            // Must follow AutoLink, since it subscribes to images found there.
            SetCancelAreaEffect();
        }

        public void BindWorld(World world)
        {
            WorldSkillModule worldSkillModule = world.GetModule<WorldSkillModule>();

            // Requires at least two skills: index 0 goes to the left icon and controls, index 1 to
            // the right.
            Skill leftSkill = worldSkillModule.Skills[0];
            Skill rightSkill = worldSkillModule.Skills[1];
            _leftIconSkillIcon.BindSkill(leftSkill);
            _rightIconSkillIcon.BindSkill(rightSkill);
            // GetModule logs an error and returns null when a skill has no DraggingControlModule.
            _leftControlModule = leftSkill.GetModule<DraggingControlModule>();
            _rightControlModule = rightSkill.GetModule<DraggingControlModule>();

            if (GameApplication.IsMobilePlatform)
            {
                SetMobileSkill();
            }
            else
            {
                SetDesktopSkill();
            }
        }

        private void SetMobileSkill()
        {
            // Shows the two side drag areas and the center line and hides the full area, so each
            // side drives its own skill.
            _centerLine.SetActive(true);
            _leftDragAreaImage.gameObject.SetActive(true);
            _rightDragAreaImage.gameObject.SetActive(true);
            _fullDragAreaImage.gameObject.SetActive(false);

            SetMobileControlModule(_leftControlModule, _leftDragAreaImage);
            SetMobileControlModule(_rightControlModule, _rightDragAreaImage);
        }

        private void SetDesktopSkill()
        {
            // The full drag area replaces the side areas, and the mouse button decides which skill
            // a drag belongs to.
            _centerLine.SetActive(false);
            _leftDragAreaImage.gameObject.SetActive(false);
            _rightDragAreaImage.gameObject.SetActive(false);
            _fullDragAreaImage.gameObject.SetActive(true);

            SetDesktopControlModule(_leftControlModule, PointerEventData.InputButton.Left);
            SetDesktopControlModule(_rightControlModule, PointerEventData.InputButton.Right);
        }

        private void SetMobileControlModule(DraggingControlModule controlModule, Image dragAreaImage)
        {
            dragAreaImage.OnBeginDragAsObservable().Subscribe(data =>
            {
                // A drag on the other area while one is held is ignored, so a second finger cannot
                // take over.
                if (_curModule != null)
                {
                    return;
                }
                _curModule = controlModule;

                OnBegin(data.position);
            });

            dragAreaImage.OnDragAsObservable().Subscribe(data =>
            {
                // The ownership check keeps this area's drag and end events from touching a skill
                // claimed through the other area.
                if (_curModule == controlModule)
                {
                    OnDragging(data.position);
                }
            });

            dragAreaImage.OnEndDragAsObservable().Subscribe(data =>
            {
                if (_curModule == controlModule)
                {
                    OnEndDrag();
                }
            });
        }

        private void SetDesktopControlModule(DraggingControlModule controlModule, PointerEventData.InputButton inputButton)
        {
            // Both desktop bindings subscribe to the same image, and each keeps only events from
            // its own mouse button.
            _fullDragAreaImage.OnBeginDragAsObservable().Subscribe(data =>
            {
                if (_curModule != null || data.button != inputButton)
                {
                    return;
                }
                _curModule = controlModule;
                OnBegin(data.position);
            });

            _fullDragAreaImage.OnDragAsObservable().Subscribe(data =>
            {
                // A middle-button drag, or a second button pressed during a drag, matches no owner
                // and is dropped.
                if (data.button != inputButton || _curModule != controlModule)
                {
                    return;
                }
                OnDragging(data.position);
            });

            _fullDragAreaImage.OnEndDragAsObservable().Subscribe(data =>
            {
                if (data.button != inputButton || _curModule != controlModule)
                {
                    return;
                }
                OnEndDrag();
            });
        }

        private void OnBegin(Vector2 position)
        {
            // A drag on a skill that is Cooling or already Running releases the claim at once, so
            // the later drag and end events are ignored.
            if (_curModule.Skill.CurrentState != SkillState.Ready)
            {
                _curModule = null;
                return;
            }

            OpenCancelArea();
            // The start and current points are equal, so the arrow begins with zero length.
            _curModule.StartDragPosition = position;
            _curModule.DraggingPosition = position;
            _dragDirectionImgImage.gameObject.SetActive(true);
            UpdateDraggingDirection();

            // Reset here because ending a drag does not clear the flag, so a previous drag that
            // ended inside the cancel area can leave it true.
            _curModule.IsCancelling = false;
            _curModule.Skill.EnterState(SkillState.Running);
        }

        private void OnDragging(Vector2 position)
        {
            // Ignores moves once something else has taken the skill out of Running.
            if (_curModule.Skill.CurrentState != SkillState.Running)
            {
                return;
            }
            _curModule.DraggingPosition = position;
            UpdateDraggingDirection();
        }

        private void OnEndDrag()
        {
            // The arrow and cancel area are hidden at every drag end, and the claim is released
            // before any state change so a new drag can start.
            CloseCancelArea();
            _dragDirectionImgImage.gameObject.SetActive(false);
            DraggingControlModule controlModule = _curModule;
            _curModule = null;
            // When the skill left Running mid-drag, the drag only ends: its state is left as it is.
            if (controlModule.Skill.CurrentState != SkillState.Running)
            {
                return;
            }

            // Short-circuit: InvokeSkill runs only when the drag did not end over the cancel area.
            // A false result returns the skill to Ready without a cooldown.
            if (!controlModule.IsCancelling && controlModule.InvokeSkill())
            {
                controlModule.Skill.EnterState(SkillState.Cooling);
            }
            else
            {
                controlModule.Skill.EnterState(SkillState.Ready);
            }
        }

        /// <summary>
        /// Lazily caches this menu's own RectTransform, whose size serves as the canvas size for
        /// coordinate scaling.
        /// </summary>
        private RectTransform CanvasRectTransform
        {
            get
            {
                if (_canvasRectTransform == null)
                {
                    _canvasRectTransform = GetComponent<RectTransform>();
                }
                return _canvasRectTransform;
            }
        }

        private void UpdateDraggingDirection()
        {
            Vector2 localStartPos = GetRelativePosition(_curModule.StartDragPosition);
            Vector2 localDraggingPos = GetRelativePosition(_curModule.DraggingPosition);

            // The arrow sits at the drag start, its right axis points along the drag, and its
            // width equals the drag length in canvas units.
            _dragDirectionImgImage.rectTransform.anchoredPosition = localStartPos;
            _dragDirectionImgImage.rectTransform.right = (localDraggingPos - localStartPos).normalized;
            Vector2 deltaSize = _dragDirectionImgImage.rectTransform.sizeDelta;
            deltaSize.x = (localDraggingPos - localStartPos).magnitude;
            _dragDirectionImgImage.rectTransform.sizeDelta = deltaSize;
        }

        private Vector2 GetRelativePosition(Vector2 position)
        {
            // Scales screen pixels to canvas units on each axis: on a 1920x1080 screen with a
            // 1280x720 canvas, (960,540) becomes (640,360). The result is an offset from the
            // bottom-left corner, which matches anchoredPosition when the arrow is anchored there.
            return new Vector2(position.x / Screen.width * CanvasRectTransform.rect.width, position.y / Screen.height * CanvasRectTransform.rect.height);
        }

        private void OpenCancelArea()
        {
            _cancelAreaRectTransform.gameObject.SetActive(true);
        }

        private void CloseCancelArea()
        {
            // Resets the colours so the next opening starts with the outside look.
            SetCancelExitColor();
            _cancelAreaRectTransform.gameObject.SetActive(false);
        }

        /// <summary>
        /// Odin inspector button for previewing the colours.
        /// </summary>
        [Button]
        private void SetCancelEnterColor()
        {
            _cancelAreaImageImage.color = _cancelBackEnterColor;
            _dustbinIconImage.color = _cancelFrontEnterColor;
            _cancelBorderImage.color = _cancelFrontEnterColor;
        }

        [Button]
        private void SetCancelExitColor()
        {
            _cancelAreaImageImage.color = _cancelBackExitColor;
            _dustbinIconImage.color = _cancelFrontExitColor;
            _cancelBorderImage.color = _cancelFrontExitColor;
        }

        private void SetCancelAreaEffect()
        {
            SetCancelExitColor();
            // Pointer enter and exit set the current drag's cancel flag and the matching colours;
            // AddTo ties each subscription to this menu's lifetime.
            _cancelAreaImageImage.OnPointerEnterAsObservable().Subscribe(_ =>
            {
                OnEnterCancel();
                SetCancelEnterColor();
            })
            .AddTo(this);

            _cancelAreaImageImage.OnPointerExitAsObservable().Subscribe(_ =>
            {
                OnExitCancel();
                SetCancelExitColor();
            })
            .AddTo(this);

            // Disabling the cancel area also restores the outside colours.
            _cancelAreaImageImage.gameObject.OnDisableAsObservable().Subscribe(_ =>
            {
                SetCancelExitColor();
            })
            .AddTo(this);
            
        }

        private void OnEnterCancel()
        {
            // The pointer can cross the area with no drag active, so the flag is set only when a
            // module is claimed.
            if (_curModule != null)
            {
                _curModule.IsCancelling = true;
            }
        }

        private void OnExitCancel()
        {
            if (_curModule != null)
            {
                _curModule.IsCancelling = false;
            }
        }
    }
}
