/*
 * Wraps a message box with accept and cancel buttons and turns each click into OnAcceptClick or
 * OnCancelClick through the base class's Handle. Handlers are attached on enable and removed on
 * disable, so clicks count only while the box is enabled; unset buttons are skipped.
 */
using System;
using UnityEngine;

namespace Components
{
    public class MessageBox : BaseMessageBox
    {
        public tk2dUIItem acceptButton;
        public tk2dUIItem cancelButton;

        public event Action OnAcceptClick;
        public event Action OnCancelClick;

        public override void OnEnable()
        {
            // The base enable step runs first, before the buttons are wired.
            base.OnEnable();

            if (acceptButton != null)
            {
                acceptButton.OnClick += OnAcceptButtonClick;
            }
            if (cancelButton != null)
            {
                cancelButton.OnClick += OnCancelButtonClick;
            }
        }

        public override void OnDisable()
        {
            base.OnDisable();

            if (acceptButton != null)
            {
                acceptButton.OnClick -= OnAcceptButtonClick;
            }
            if (cancelButton != null)
            {
                cancelButton.OnClick -= OnCancelButtonClick;
            }
        }

        private void OnAcceptButtonClick()
        {
            Handle(OnAcceptClick);
        }

        private void OnCancelButtonClick()
        {
            Handle(OnCancelClick);
        }
    }
}
