/*
 * A scene door guarded by a numeric code. It keeps the code and an open flag, saves and restores
 * its state through DoorSaveModel, and on use opens a dialog that is given this door. Init must
 * run before Use shows anything and before GetModel, which needs the GlobalIDComponent fetched
 * there.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.Models.SaveModels.NewSaveSystem;
using Assets.Scripts.Models.SaveModels.NewSaveSystem.StaticEnviroment;
using UnityEngine;

namespace Assets.Scripts.Controllers.Mechanics
{
    [RequireComponent(typeof(GlobalIDComponent))]
    public class DoorWithCode : BaseSceneObject, IInitializable, IBaseInteractive
    {
        public GlobalIDComponent GlobalIdComponent { get; private set; }

        public string Password;
        public bool IsOpen;
        /// <summary>
        /// Set in Init. Derived classes use it to reach the display manager.
        /// </summary>
        protected GameManager GameManager;
        /// <summary>
        /// Use shows its dialog only after Init has set this.
        /// </summary>
        protected bool Initialized;

        public int PasswordLength
        {
            get
            {
                return Password.Length;
            }
        }
        
        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }

        public void Init(GameManager gameManager)
        {
            GameManager = gameManager;
            GlobalIdComponent = GetComponent<GlobalIDComponent>();
            if (Password == string.Empty)
            {
                for (var i = 0; i < PasswordLength; i++)
                {
                    Password += "0";
                }
            }
            Initialized = true;
        }     
        
        /// <summary>
        /// Reads GlobalIdComponent, so this requires Init to have run first.
        /// </summary>
        public override BaseSceneSaveModel GetModel()
        {
            return new DoorSaveModel()
            {
                IsOpen = IsOpen,
                Password = Password,
                WorldId = GlobalIdComponent.WorldId
            };
        }

        /// <summary>
        /// Only the open flag is restored. The saved password is not read back, and a model of any
        /// other type is ignored.
        /// </summary>
        public override void SetModel(BaseSceneSaveModel saveModel)
        {
            var model = saveModel as DoorSaveModel;
            if (model == null)
                return;
            IsOpen = model.IsOpen;
        }

        /// <summary>
        /// Changes only the flag. Derived classes may override this to add behaviour.
        /// </summary>
        public virtual void Open()
        {
            IsOpen = true;
        }
        
        public virtual void Close()
        {
            IsOpen = false;
        }

        /// <summary>
        /// Returns true whether or not the dialog was shown.
        /// </summary>
        public bool Use(PlayerViewController pvc = null)
        {
            if (Initialized)
            {
                GameManager.DisplayManager.ShowDialogView(
                    "DoorWithCodeDialogView",
                    new Dictionary<string, object>() { { "door", this } });
            }

            return true;
        }
    }
}
