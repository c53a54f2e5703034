/*
 * Switches the UI culture and reapplies localized form resources. SetDefaultLanguage changes the
 * current thread's culture. LoadLanguage or RefreshForms then reapply each form's resources, keyed
 * by control and item Name, walking child controls and tool strip items recursively. GetString
 * reads single strings from the executing assembly's resources.
 */
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;
using System.Threading;

namespace XP
{
    public class MultiLanguage
    {
        public static string DefaultLanguage = "Default";
        /// <summary>
        /// Captured when the class is first used, so "default" restores the culture from that
        /// moment.
        /// </summary>
        private static CultureInfo DefaultUICulture = CultureInfo.CurrentUICulture;//默认语言
        public static void SetDefaultLanguage(string lang)
        {
            DefaultLanguage = lang;
            // Only the calling thread changes. Any other name goes to the CultureInfo constructor,
            // which throws for an unknown culture.
            if (lang.ToLower() == "default")
                Thread.CurrentThread.CurrentUICulture = DefaultUICulture;
            else
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(lang);
        }

        public static void LoadLanguage(Form form, System.Type formType)
        {
            if (null != form)
            {
                ComponentResourceManager resources = new ComponentResourceManager(formType);

                // "$this" is the resource key for the form's own properties; its children follow
                // by Name.
                resources.ApplyResources(form, "$this");
                Loading(form, resources);
            }
        }
        private static void Loading(System.Windows.Forms.Control control, ComponentResourceManager resources)
        {
            if (control is MenuStrip)
            {
                resources.ApplyResources(control, control.Name);
                var mi = control as MenuStrip;
                if (mi.Items.Count > 0)
                {
                    // Only menu items are walked here; a separator or other item type is skipped.
                    foreach (ToolStripItem d in mi.Items)
                    {
                        Loading(d as ToolStripMenuItem, resources);
                    }
                }
            }
            // A MenuStrip also derives from ToolStrip, so it passes this check too, and its items
            // are applied again by the general item walker.
            if(control is ToolStrip){
                resources.ApplyResources(control, control.Name);
                var ts = control as ToolStrip;
                if(ts.Items.Count > 0) {
                    foreach(ToolStripItem tsi in ts.Items) {
                        Loading(tsi, resources);
                    }
                }
            }
            // Each child is applied under its Name before its own children, so a control with no
            // matching resources keeps its current values.
            foreach (Control d in control.Controls)
            {
                resources.ApplyResources(d, d.Name);
                Loading(d, resources);
            }
        }

        private static void Loading(ToolStripMenuItem item, ComponentResourceManager resources) {
            if(item != null) {
                resources.ApplyResources(item, item.Name);
                if(item.DropDownItems.Count > 0) {
                    // Same rule as top-level menus: only menu items in dropdowns are walked.
                    foreach(ToolStripItem d in item.DropDownItems) {
                        Loading(d as ToolStripMenuItem, resources);
                    }
                }
            }
        }

        private static void Loading(ToolStripItem item, ComponentResourceManager resources) {
            if(item != null) {
                resources.ApplyResources(item, item.Name);
                // A drop-down or split button's own items are applied too.
                if(item is ToolStripDropDownItem) {
                    foreach(ToolStripItem d in ((ToolStripDropDownItem)item).DropDownItems) {
                        Loading(d, resources);
                    }
                }
            }
        }

        /// <summary>
        /// 动态加载语言资源
        /// </summary>
        /// <param name="baseName">“命名空间.资源文件名(无扩展名)”</param>
        /// <param name="id">字符串</param>
        /// <returns></returns>
        public static string GetString(string baseName, string id)
        {
            // A new manager is built on every call, and an id that is missing yields null.
            System.Resources.ResourceManager resmanager = new ResourceManager(baseName, Assembly.GetExecutingAssembly());
            return resmanager.GetString(id);
        }

        public static void RefreshForms() {
            // Each form uses its runtime type, so a derived form reads its own resources.
            foreach(Form frm in Application.OpenForms) {
                MultiLanguage.LoadLanguage(frm, frm.GetType());
            }
        }
    }
}
