using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Security.Tests
{
    /// <summary>Answers the message boxes that an action opens on the test's own thread.</summary>
    static class Dialogs
    {
        /// <summary>Runs action, answers each box it opens with answer, and returns each box's caption and text.</summary>
        public static List<(string Caption, string Text)> Answer(DialogResult answer, Action action)
        {
            var shown = new List<(string, string)>();
            // A WinForms timer ticks on this thread's message loop, and a modal box keeps that
            // loop pumping, so ticks still fire while action is blocked inside a box.
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    // The snapshot keeps the loop off the live collection, which changes as
                    // answered boxes close.
                    foreach (Form box in Application.OpenForms.Cast<Form>().ToArray())
                    {
                        // A box that already has a result is closing, so skipping it stops it from
                        // being recorded twice.
                        if (box.DialogResult != DialogResult.None)
                            continue;
                        // The text comes from a non-public field. Forms without that field give a
                        // null text.
                        FieldInfo text = box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        shown.Add((box.Text, (string)text?.GetValue(box)));
                        box.DialogResult = answer;
                    }
                };
                timer.Start();
                action();
            }
            return shown;
        }
    }
}
