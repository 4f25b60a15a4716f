/*
 * A toast message with a caption, text and time. The two-argument constructor stamps Time with
 * DateTime.Now, the local time at creation; the parameterless one leaves Time at DateTime.MinValue
 * for the caller or a serializer to set.
 */
using System;

namespace DradaLix.Platform.Models
{
    /// <summary>
    /// A message shown to the user as a toast.
    /// </summary>
    public class Notification
    {
        #region Constructors

        public Notification()
        {
        }

        public Notification(string caption, string text)
        {
            Caption = caption;
            Text = text;
            Time = DateTime.Now;
        }

        #endregion

        #region Properties

        public string Caption { get; set; }

        public string Text { get; set; }

        public DateTime Time { get; set; }

        #endregion
    }
}
