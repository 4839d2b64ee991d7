using System.Collections;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using UnityEngine;

namespace Assets.Scripts.Controllers.WeaponControllers
{
    /// <summary>
    /// Sits on a gun's in-hand object and times its reload; when the time is up the player's
    /// equipment is told that the reload has finished.
    /// </summary>
    public class GunController : MonoBehaviour
    {
        private PlayerViewController _player;

        public void Initialize(PlayerViewController player)
        {
            _player = player;
        }

        public void ReloadWeapon(float reloadTime)
        {
            StartCoroutine(Reload(reloadTime));
        }

        private IEnumerator Reload(float reloadTime)
        {
            yield return new WaitForSeconds(reloadTime);
            _player.PlayerEquipmentController.ReloadFinished();
        }
    }
}
