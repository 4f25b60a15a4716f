/*
 * Lists the kinds of host application the updater may target, stored in one byte with Console as
 * the zero default.
 */
using System;

namespace DradaLix.Update.Common.Enums
{
    public enum AppType : byte
    {
        /// <summary>
        /// A normal Console program.
        /// </summary>
        Console = 0,

        /// <summary>
        /// The Windows Presentation Foundation.
        /// </summary>
        Wpf,

        /// <summary>
        /// A normal Windows Forms Application program.
        /// </summary>
        WindowsForms
    }
}
