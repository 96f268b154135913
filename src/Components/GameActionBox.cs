/*
 * Wraps a message box with three buttons, resume, reset and levels, and turns each button click
 * into its matching event through the base class's Handle. Click handlers are attached in OnEnable
 * and removed in OnDisable, so they are live only while the box is enabled and do not stack across
 * repeated enables; unset buttons are skipped.
 */
using System;
using UnityEngine;

namespace Components
{
    public class GameActionBox : BaseMessageBox
    {
        public tk2dUIItem resumeButton;
        public tk2dUIItem resetButton;
        public tk2dUIItem levelsButton;

        public event Action OnResumeClick;
        public event Action OnResetClick;
        public event Action OnLevelsClick;

        public override void OnEnable()
        {
            // The base class runs its own enable step before the buttons are wired.
            base.OnEnable();

            if (resumeButton != null)
            {
                resumeButton.OnClick += OnResumeButtonClick;
            }
            if (resetButton != null)
            {
                resetButton.OnClick += OnResetButtonClick;
            }
            if (levelsButton != null)
            {
                levelsButton.OnClick += OnLevelsButtonClick;
            }
        }

        public override void OnDisable()
        {
            base.OnDisable();

            if (resumeButton != null)
            {
                resumeButton.OnClick -= OnResumeButtonClick;
            }
            if (resetButton != null)
            {
                resetButton.OnClick -= OnResetButtonClick;
            }
            if (levelsButton != null)
            {
                levelsButton.OnClick -= OnLevelsButtonClick;
            }
        }

        private void OnResumeButtonClick()
        {
            Handle(OnResumeClick);
        }

        private void OnResetButtonClick()
        {
            Handle(OnResetClick);
        }

        private void OnLevelsButtonClick()
        {
            Handle(OnLevelsClick);
        }
    }
}
