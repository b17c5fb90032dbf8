/*
 * Describes a new printer for a PropertyGrid. The attributes set display names through MultiLang,
 * lock the id and the connection, offer the model list through ModelConverter and open the printer
 * dialog through PrinterParamsEditor. Both helpers read the static Helper, whose Models, Printer
 * and Form must be set before the grid is used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Globalization;
using System.Windows.Forms;
using Alnotor.Warehouse;

namespace PrinterSetup.InstallWizard.PropertiesGrid
{
    /// <summary>
    /// The new printer as the finish page's grid shows it.
    /// </summary>
    public class Properties
    {
        public Properties(List<string> models, Printer printer)
        {
            // The grid edits this copy, and the printer's own fields are not changed here.
            Id = printer.Id;
            Name = printer.PrinterName;
            ConnString = printer.ConnectionString;
            PrinterModel = printer.PrinterModel;
            PrinterParams = printer.DevModeData;
        }

        [ReadOnly(true)]
        public string Id { get; set; }

        [TranslatedDisplayName("PrinterName", "Name")]
        public string Name { get; set; }

        [ReadOnly(true), TranslatedDisplayName("PrinterConnection", "Connection")]
        public string ConnString { get; set; }

        [TranslatedDisplayName("PrinterModel", "Printer model"), TypeConverter(typeof(ModelConverter))]
        public string PrinterModel { get; set; }

        [TranslatedDisplayName("AkUDug-57", "Printer Settings"), Editor(typeof(PrinterParamsEditor), typeof(UITypeEditor))]
        public string PrinterParams { get; set; }
    }

    public class TranslatedDisplayNameAttribute : DisplayNameAttribute
    {
        /// <summary>
        /// The text is translated once, when the attribute is created.
        /// </summary>
        public TranslatedDisplayNameAttribute(string key, string text) : base(MultiLang.TR.Translate(key, text))
        {
        }
    }

    /// <summary>
    /// Offers the models of Helper.Models.
    /// </summary>
    public class ModelConverter : StringConverter
    {
        /// <summary>
        /// Exclusive values make the grid show a drop-down list that accepts only the models
        /// offered.
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context) => true;

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) => true;

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // A null Helper.Models gives an empty list.
            return new StandardValuesCollection(Helper.Models ?? new List<string>());
        }
    }

    /// <summary>
    /// Opens the printer settings dialog for Helper.Printer and keeps the choice as text:
    /// Copies=…;Landscape=…;PaperSize=…
    /// </summary>
    public class PrinterParamsEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) => UITypeEditorEditStyle.Modal;

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // The printer's connection string serves as the Windows printer name.
            PrintDialog dialog = new PrintDialog { PrinterSettings = new PrinterSettings { PrinterName = Helper.Printer.ConnectionString } };
            // A cancelled dialog keeps the old text.
            if (dialog.ShowDialog(Helper.Form) != DialogResult.OK)
                return value;
            return ToText(dialog.PrinterSettings);
        }

        public static string ToText(PrinterSettings settings)
        {
            PageSettings page = settings.DefaultPageSettings;
            // The invariant culture keeps the text the same on every machine, for example
            // Copies=2;Landscape=True;PaperSize=A4, and a null paper size gives an empty value.
            return string.Format(CultureInfo.InvariantCulture, "Copies={0};Landscape={1};PaperSize={2}",
                settings.Copies, page.Landscape, page.PaperSize == null ? "" : page.PaperSize.PaperName);
        }
    }
}
