/*
 * Mutable data holder pairing an id and callback with icon paths for three button states.
 */
using System;
using System.Security.AccessControl;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    public class CustomKeyboardButton
    {
        public int Id { get; set; }
        /// <summary>
        /// Stays null until assigned; nothing here invokes it.
        /// </summary>
        public Action<int, string> Command { get; set; }
        public string RegularIconPath { get; set; }
        public string PressedIconPath { get; set; }
        public string DisabledIconPath { get; set; }
    }
}
