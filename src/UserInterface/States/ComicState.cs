/*
 * UI state for the comic screen in the Menu scene. It holds an optional callback that ComicControl
 * fires when the comic ends, and that Escape fires before the base escape runs.
 */
using UserInterface.System;
using System;

namespace UserInterface.States
{
    public class ComicState : UiState
    {
        private readonly Action _callback;

        public ComicState(Action callback)
        {
            _callback = callback;
        }

        public override string SceneToLoad { get { return "Menu"; } }
        protected override string UiToLoad { get { return "Ui_Comic"; } }
        protected override string SoundPackageToLoad { get { return "SoundPackages/LandingSoundPackage"; } }

        public void CallCallback()
        {
            if (_callback != null)
            {
                _callback();
            }
        }

        public override void Escape()
        {
            CallCallback();
            base.Escape();
        }
    }
}
