/*
 * Re-applies localized designer resources to a form or user control and its contents, for the
 * culture named by the language string. A ComponentResourceManager built from the container's type
 * looks up each control and tool strip item by its Name, so names must match the designer's
 * resource keys. The public methods walk the top-level controls, and the private overloads recurse
 * into nested controls and drop-down items with the same manager and culture name.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using System.ComponentModel;

namespace SensorPloter
{
    public static class LanguageConfig
    {
        /// <summary>
        /// Each ApplyResources call builds a new CultureInfo from language, so an unknown culture
        /// name throws at the first control reached.
        /// </summary>
        public static void ChangeLanguage(String language, Form formulario)
        {
            ComponentResourceManager resources =
               new ComponentResourceManager(formulario.GetType());
            // Only the form's direct controls are handled here; deeper levels are reached through
            // the private overloads.
            foreach (Control c in formulario.Controls)
            {
                if(c is GroupBox){
                    resources.ApplyResources(c, c.Name,
                    new CultureInfo(language));
                    ChangeLanguage(c.Controls, resources, language);
                }
                else if (c is MenuStrip) ChangeLanguage((c as MenuStrip).Items, resources, language);
                else if (c is ToolStrip) ChangeLanguage((c as ToolStrip).Items, resources, language);
                else
                {
                    // Panels and tab controls are translated, and then the controls they hold.
                    resources.ApplyResources(c, c.Name,
                    new CultureInfo(language));
                    ChangeLanguage(c.Controls, resources, language);
                }
            }
        }

        /// <summary>
        /// Same walk as the Form overload, with resources read from the user control's own type.
        /// </summary>
        public static void ChangeLanguage(String language, UserControl userControl)
        {
            ComponentResourceManager resources =
                new ComponentResourceManager(userControl.GetType());
            foreach (Control c in userControl.Controls)
            {
                if (c is GroupBox)
                {
                    resources.ApplyResources(c, c.Name,
                    new CultureInfo(language));
                    ChangeLanguage(c.Controls, resources, language);
                }
                else if (c is MenuStrip) ChangeLanguage((c as MenuStrip).Items, resources, language);
                else if (c is ToolStrip) ChangeLanguage((c as ToolStrip).Items, resources, language);
                else
                {
                    // Panels and tab controls are translated, and then the controls they hold.
                    resources.ApplyResources(c, c.Name,
                    new CultureInfo(language));
                    ChangeLanguage(c.Controls, resources, language);
                }
            }
        }

        private static void ChangeLanguage(ToolStripItemCollection collection, ComponentResourceManager resources, String language)
        {
            foreach (ToolStripItem item in collection)
            {
                resources.ApplyResources(item, item.Name,
                    new CultureInfo(language));
                if (item is ToolStripDropDownItem)
                {
                    ChangeLanguage(((ToolStripDropDownItem)item).DropDownItems, resources,language);
                }
            }
        }

        private static void ChangeLanguage(Control.ControlCollection collection, ComponentResourceManager resources, String language)
        {
            foreach (Control c in collection)
            {
                // A control that has children is not translated itself, only its descendants
                // without children; a panel inside a group box keeps its text while its buttons
                // change.
                if (c.HasChildren == true)
                {
                    ChangeLanguage(c.Controls, resources,language);
                }
                else
                {
                    resources.ApplyResources(c, c.Name,
                    new CultureInfo(language));
                }
            }

        }
    }
}
