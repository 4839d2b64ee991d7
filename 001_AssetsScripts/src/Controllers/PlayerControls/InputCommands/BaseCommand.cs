/*
 * The base for input commands. Each command gets the game manager, and the parameterless Run
 * forwards to Run(null) for commands that take no input value.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.PlayerControls.InputCommands
{
    public abstract class BaseCommand
    {
        protected GameManager _gameManager;

        protected BaseCommand(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        public abstract void Run(Vector2? value);

        public virtual void Run()
        {
            Run(null);
        }
    }
}
