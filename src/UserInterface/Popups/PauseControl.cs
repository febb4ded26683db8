/*
 * Pause screen that sets MatchMediator.InputStop on opening to block match input. Continue, escape
 * and exit all go through Close, which clears it again. Options opens a popup on top of the pause
 * screen.
 */
using Mediators;
using UnityEngine;
using UnityEngine.UI;
using UserInterface.States;

namespace UserInterface.Popups
{
    /// <summary>
    /// Pause Screen controller.
    /// 暂停界面控制器
    /// </summary>
    public class PauseControl : AnimatedPopupControl
    {

        /// <summary>
        /// Closes the pause screen and resumes the game.
        /// 关闭暂停界面并恢复游戏
        /// </summary>
        public void TapContinue()
        {
            Close();
        }

        public void TapOptions()
        {
            OptionsPopup popup = new OptionsPopup();
            UserInterface.System.PopupMachine.Spawn(popup);
        }

        public void TapExit()
        {
            Close();

            // Close runs first, so InputStop is cleared before the level is quit.
            MatchMediator.QuitLevel();
        }

        public override void BeginPopup()
    	{
    		base.BeginPopup();

    		MatchMediator.InputStop = true;
    	}

    	public override void Close()
    	{
    		base.Close();

    		MatchMediator.InputStop = false;
    	}

        public override void Escape()
        {
            TapContinue();
        }
    }
}
