using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.UI.UiBaseControllers
{
    /// <summary>
    /// Base of every screen, panel and dialog. Init stores the game manager and the show
    /// parameters, runs OnInitialize and plays the show animation; OnShowAction fires on the
    /// view's first frame. AnimatedClose plays the close animation before Close removes the view.
    /// </summary>
    public class UiBaseView : MonoBehaviour
    {
        public GameObject Root;

        public Action<UiBaseView> OnShowAction;

        protected GameManager GameManager;

        public Dictionary<string, object> ShowParams { get; private set; }

        /// <summary>
        /// The screen the view is shown in.
        /// </summary>
        public UiBaseScreenView CurrentScreen
        {
            get { return GameManager.DisplayManager.CurrentScreen; }
        }

        public void Init(GameManager gameManager, Dictionary<string, object> showParams)
        {
            GameManager = gameManager;
            ShowParams = showParams;
            OnInitialize();
            ShowAnimation();
        }

        protected virtual void OnInitialize()
        {
        }

        private void Start()
        {
            if (OnShowAction != null)
            {
                OnShowAction(this);
            }
        }

        public virtual void OnUpdate(float deltaTime)
        {
        }

        /// <summary>
        /// Without an animation the action runs at once.
        /// </summary>
        public virtual void ShowAnimation(TweenCallback onCompleteAction = null)
        {
            if (onCompleteAction != null)
            {
                onCompleteAction();
            }
        }

        public virtual void CloseAnimation(TweenCallback onCompleteAction = null)
        {
            if (onCompleteAction != null)
            {
                onCompleteAction();
            }
        }

        public void AnimatedClose()
        {
            CloseAnimation(Close);
        }

        public virtual void Close()
        {
            OnClose();
            GameManager.DisplayManager.OnViewClosed(this);
            Destroy(gameObject);
        }

        public virtual void OnClose()
        {
        }
    }
}
