using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// Forms share one UI thread and one list of open windows, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Drives windows the way a user would while a modal loop (ShowDialog, MessageBox) runs: a UI
    /// timer waits for the window, acts on it and stops.
    /// </summary>
    static class FormDriver
    {
        /// <summary>
        /// Runs action once on the first shown window that match accepts.
        /// </summary>
        public static void WhenShown(Func<Form, bool> match, Action<Form> action)
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().ToList().FirstOrDefault(f => f.Visible && match(f));
                if (form == null)
                    return;
                timer.Stop();
                timer.Dispose();
                action(form);
            };
            timer.Start();
        }

        public static void WhenShown<T>(Action<T> action) where T : Form
        {
            WhenShown(f => f is T, f => action((T)f));
        }

        /// <summary>
        /// Closes the next message box and adds its text to the list returned.
        /// </summary>
        public static List<string> CloseNextMessageBox()
        {
            var texts = new List<string>();
            WhenShown(IsMessageBox, box =>
            {
                texts.Add((string)Field(box, "msgbox_text"));
                box.Close();
            });
            return texts;
        }

        /// <summary>
        /// Shows dialog, lets fill set its fields and clicks OK, then Cancel. Returns whether OK
        /// left the dialog open, the messages it showed and the dialog's result.
        /// </summary>
        public static (bool stayedOpen, List<string> messages, DialogResult result) ApplyThenCancel(Form dialog, Action fill)
        {
            bool stayedOpen = false;
            List<string> messages = null;
            WhenShown(f => f == dialog, d =>
            {
                fill();
                messages = CloseNextMessageBox();
                Find<Button>(d, "btnApply").PerformClick();
                stayedOpen = d.Visible;
                Find<Button>(d, "btncancel").PerformClick();
            });
            DialogResult result = dialog.ShowDialog();
            return (stayedOpen, messages, result);
        }

        public static bool IsMessageBox(Form form)
        {
            return form.GetType().Name == "MessageBoxForm";
        }

        /// <summary>
        /// Runs the UI loop until done is true or the time is up.
        /// </summary>
        public static void Pump(Func<bool> done, int milliseconds = 5000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        public static object Field(object target, string name)
        {
            return FieldInfo(target.GetType(), name).GetValue(target);
        }

        public static object Call(object target, string name, params object[] args)
        {
            Type type = target as Type ?? target.GetType();
            MethodInfo method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                return method.Invoke(target is Type ? null : target, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        static FieldInfo FieldInfo(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (field != null)
                    return field;
            }
            throw new MissingFieldException(name);
        }
    }
}
