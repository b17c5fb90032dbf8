/*
 * Test helper that drives Windows Forms screens without a person. Start resets the shared Messages
 * list and Answer, and starts a static 50 ms timer the first time it is called. Each tick closes
 * open message boxes with the result Answer picks and records their text. WaitFor pumps the
 * message loop so that timer and other UI events run while a test waits. Get, Set and Call reach
 * non-public members by name through reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Alnotor.Infrastructure;
using Xunit;


namespace Alnotor.Tests
{
    /// <summary>
    /// Drives the forms: pumps their messages, answers their message boxes and reaches their
    /// private members.
    /// </summary>
    public static class Ui
    {
        /// <summary>
        /// Texts of the message boxes the timer closed, oldest first; reads and writes lock the
        /// list itself.
        /// </summary>
        public static readonly List<string> Messages = new List<string>();
        public static Func<string, DialogResult> Answer = text => DialogResult.Yes;
        private static System.Windows.Forms.Timer timer;

        public static void Start()
        {
            Messages.Clear();
            // Reset on every Start so that an answer one test set, such as No, does not carry into
            // the next.
            Answer = text => DialogResult.Yes;
            if (!Log.IsInitialized)
                Log.Initialize("Tests");
            if (timer != null)
                return;
            timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Message boxes are matched by runtime type name. The shown text is taken as the
                // first non-empty private string field that differs from the caption. A modal box
                // runs its own message loop, so this tick still fires while the code under test is
                // blocked showing it.
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    string text = form.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                        .Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(form)).FirstOrDefault(t => !string.IsNullOrEmpty(t) && t != form.Text);
                    lock (Messages)
                        Messages.Add(text);
                    // Setting DialogResult on a modal form closes it, and the show call returns
                    // that value.
                    form.DialogResult = Answer(text);
                }
            };
            timer.Start();
        }

        public static bool WaitFor(Func<bool> condition, int seconds = 20)
        {
            // Checks every 20 ms and processes pending window messages between checks; returns
            // false once the deadline passes. With a condition that is never true, it just pumps
            // messages for the given seconds.
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                    return false;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }

        public static string LastMessage
        {
            get { lock (Messages) return Messages.LastOrDefault(); }
        }

        public static T Get<T>(object target, string name)
        {
            // A field is looked up first; a property of the same name is the fallback.
            FieldInfo field = target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            if (field != null)
                return (T)field.GetValue(target);
            return (T)target.GetType().GetProperty(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(target);
        }

        public static void Set(object target, string name, object value)
        {
            target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
        }

        public static object Call(object target, string name, params object[] args)
        {
            try
            {
                // Out and ref arguments written by the invoked method are copied back into args,
                // so callers can read them afterwards.
                return target.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).Invoke(target, args);
            }
            catch (TargetInvocationException exc)
            {
                // Reflection wraps whatever the invoked method throws; rethrowing the inner
                // exception lets asserts see its real type.
                throw exc.InnerException;
            }
        }

        public static string TempDir()
        {
            // A new GUID in N format (32 hex digits) makes each folder unique; nothing here
            // deletes it.
            string dir = Path.Combine(Path.GetTempPath(), "alnotor-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
