/*
 * xUnit tests of the label printer wizard. Each test registers database entries with
 * Installer.Register and opens the wizard through Run with an application id. It then moves
 * through pages by clicking the wizard's buttons and setting controls reached by name. Run pumps
 * the message loop after each step so that page changes and handlers finish before the asserts,
 * and Ui answers and records message boxes. Database lays out template folders that decide which
 * printer models and labels the wizard lists. The stationary test talks to a server process from
 * AndroidInstallTests.DataServer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Alnotor.Warehouse;
using InstallWizard.Controls;
using InstallWizard.SampleWizard;
using PrinterSetup.InstallWizard.PropertiesGrid;
using Xunit;

namespace Alnotor.Tests
{
    public class WizardTests
    {
        /// <summary>
        /// Opens one wizard for a test; each test holds it in a using block so the form is disposed
        /// even when an assertion fails.
        /// </summary>
        private sealed class Run : IDisposable
        {
            public readonly SampleWizard Form;
            public readonly Wizard Wizard;

            public Run(string id)
            {
                Ui.Start();
                // The application id is a static, so it is cleared before each wizard reads its
                // arguments; a null id starts the wizard with no arguments.
                PrinterSetup.InstallWizard.Program.ArgumentsAppInstanceId = null;
                Form = new SampleWizard(id == null ? new string[0] : new[] { id });
                Form.Show();
                Wizard = Get<Wizard>("wizardSample");
                // The condition is never true, so this only pumps window messages for one second
                // while the form finishes loading.
                Ui.WaitFor(() => false, 1);
            }

            public T Get<T>(string name) => Ui.Get<T>(Form, name);

            public void Click(Button button)
            {
                button.PerformClick();
                // Gives the click's handlers and any page change time to run before the caller
                // asserts.
                Ui.WaitFor(() => false, 1);
            }

            public void Dispose()
            {
                Ui.Set(Form, "endDialog", true);
                Form.Dispose();
            }
        }

        /// <summary>
        /// A database folder with label templates for Zebra and none for Citizen.
        /// </summary>
        private static string Database()
        {
            string database = Installer.Database(), templates = Path.Combine(database, "LabelTemplates");
            Directory.CreateDirectory(Path.Combine(templates, "Citizen"));
            Directory.CreateDirectory(Path.Combine(templates, "Zebra"));
            // One model folder gets two labels next to printer_setup.lbl and a readme, and the
            // wizard lists only the two labels. The other folder has only a readme, so it counts
            // as having no labels. test.lbl at the top is the content a test print sends.
            foreach (string file in new[] { "Citizen/readme.txt", "Zebra/price.lbl", "Zebra/Box.raw", "Zebra/printer_setup.lbl", "Zebra/readme.txt" })
                File.WriteAllText(Path.Combine(templates, file), file);
            File.WriteAllText(Path.Combine(templates, "test.lbl"), "^XA^FDTest^XZ");
            return database;
        }

        /// <summary>
        /// List items as strings, in display order, for array comparisons.
        /// </summary>
        private static string[] Items(ListBox list) => list.Items.Cast<object>().Select(i => i.ToString()).ToArray();

        [Fact]
        public void OffersTheStationaryPrinterOnlyForAServerDatabase()
        {
            Installer.Register(new[] { "l_3", "Local", Database(), "Local", "", "" }, new[] { "s_3", "Server", Database(), "Server", "http://127.0.0.1:1/DataStorage.asmx", "" });
            // The local entry's id given in upper case and no id at all must both leave only the
            // mobile printer available and show the warning panel.
            foreach (string id in new[] { "L_3", null })
                using (Run run = new Run(id))
                {
                    Assert.False(run.Get<RadioButton>("radioStationaryLabelPrinter").Enabled);
                    Assert.True(run.Get<Panel>("warningPanel").Visible);
                }
            using (Run run = new Run("s_3"))
            {
                Assert.True(run.Get<RadioButton>("radioStationaryLabelPrinter").Enabled && run.Get<RadioButton>("radioMobileLabelPrinter").Enabled);
                Assert.False(run.Get<Panel>("warningPanel").Visible);
            }
        }

        [Fact]
        public void MobilePrinterSkipsThePrinterPageListsTheLabelsAndSavesNothing()
        {
            string database = Database();
            Installer.Register(new[] { "m_3", "Local", database, "Local", "", "" });
            using (Run run = new Run("m_3"))
            {
                // Next stays off until a printer kind is chosen.
                Assert.False(run.Wizard.NextEnabled);
                run.Get<RadioButton>("radioMobileLabelPrinter").Checked = true;
                // The mobile choice skips the printer page at index 1 and lands on the model page,
                // which has no list refresh button.
                run.Click(run.Wizard.buttonNext);
                Assert.Equal(2, run.Wizard.SelectedIndex);
                Assert.False(run.Wizard.UpdateListButton.Visible);
                ListBox models = run.Get<ListBox>("printerModelsListBox"), labels = run.Get<ListBox>("labelsListBox");
                // Models are the template folder names plus a fixed last entry. A folder with
                // labels lists them sorted, while an empty folder and the fixed entry show a
                // two-line notice.
                Assert.Equal(new[] { "Citizen", "Zebra", "My model is not in the list" }, Items(models));

                models.SelectedItem = "Zebra";
                Assert.Equal(new[] { "Box.raw", "price.lbl" }, Items(labels));
                string[] noLabels = { "Ready-made labels for your printer", "not in the database." };
                models.SelectedItem = "Citizen";
                Assert.Equal(noLabels, Items(labels));
                models.SelectedItem = "My model is not in the list";
                Assert.Equal(noLabels, Items(labels));
                LinkLabel finish = run.Get<LinkLabel>("finishLabel");
                // The finish label's link area covers just the word here.
                Assert.Equal("here", finish.Text.Substring(finish.LinkArea.Start, finish.LinkArea.Length));

                // Back from the model page also skips the printer page, so two Nexts go from page
                // 0 to 2 and then to 3.
                run.Click(run.Wizard.buttonBack);
                Assert.Equal(0, run.Wizard.SelectedIndex);
                run.Click(run.Wizard.buttonNext);
                run.Click(run.Wizard.buttonNext);
                Assert.Equal(3, run.Wizard.SelectedIndex);
                Assert.Equal("Mobile Printer Connection", run.Get<WizardPage>("pageFinish").Title);
                Assert.False(run.Get<Button>("printButton").Visible);

                // Cancelling a mobile setup closes the form without any message and writes no
                // PrintersBook.xml.
                run.Click(run.Wizard.buttonCancel);
                Assert.False(run.Form.Visible);
                Assert.Empty(Ui.Messages);
                Assert.False(File.Exists(Path.Combine(database, "PrintersBook.xml")));
            }
        }

        [Fact]
        public void StationaryPrinterIsTestPrintedAndSavedInTheServersBook()
        {
            string database = Database();
            // The book is seeded with one printer named Printer, so the wizard proposes Printer 1
            // for the new one.
            File.WriteAllText(Path.Combine(database, "PrintersBook.xml"), new PrintersBook { Printers = { new Printer { Id = "p0", PrinterName = "Printer" } } }.ToXml());
            Process server;
            // The server process serves this database folder at url and is killed in finally.
            string url = AndroidInstallTests.DataServer(database, out server);
            try
            {
                Installer.Register(new[] { "t_3", "Server", database, "Server", url, "" });
                using (Run run = new Run("t_3"))
                {
                    run.Get<RadioButton>("radioStationaryLabelPrinter").Checked = true;
                    run.Click(run.Wizard.buttonNext);
                    Assert.Equal(1, run.Wizard.SelectedIndex);
                    Assert.True(run.Wizard.UpdateListButton.Visible);
                    ListBox printers = run.Get<ListBox>("printersList");
                    Assert.NotEmpty(printers.Items);
                    printers.SelectedIndex = 0;
                    Assert.True(run.Wizard.NextEnabled);
                    // Refreshing the list drops the selection, so Next is disabled again.
                    run.Click(run.Wizard.UpdateListButton);
                    Assert.False(run.Wizard.NextEnabled);
                    // Picks a printer on page 1, moves to the model page, picks a model and moves
                    // on to the finish page with its property grid.
                    Action<int, string> choose = (printer, model) =>
                    {
                        printers.SelectedIndex = printer;
                        run.Click(run.Wizard.buttonNext);
                        run.Get<ListBox>("printerModelsListBox").SelectedItem = model;
                        run.Click(run.Wizard.buttonNext);
                    };
                    choose(0, "Zebra");

                    Properties properties = (Properties)run.Get<PropertyGrid>("propertyGrid1").SelectedObject;
                    Assert.Equal(new[] { "Printer 1", printers.Items[0], "Zebra" }, new object[] { properties.Name, properties.ConnString, properties.PrinterModel });
                    // Print and Cancel stay disabled until a property change is reported to the
                    // form.
                    Assert.False(run.Get<Button>("printButton").Enabled || run.Wizard.buttonCancel.Enabled);
                    properties.Name = "Shelf printer";
                    properties.PrinterModel = "Citizen";
                    properties.PrinterParams = "Copies=2;Landscape=False;PaperSize=A4";
                    // Invoke copies out arguments back into args, so after the call args[2] holds
                    // the grid item that TryFindGridItem found for Printer Settings.
                    object[] args = { run.Get<PropertyGrid>("propertyGrid1"), "Printer Settings", null };
                    Ui.Call(run.Form, "TryFindGridItem", args);
                    // Properties set in code raise no grid event, so the change handler is called
                    // by hand with that item.
                    Ui.Call(run.Form, "PropertyGrid1_PropertyValueChanged", null, new PropertyValueChangedEventArgs((GridItem)args[2], null));
                    Assert.True(run.Get<Button>("printButton").Enabled && run.Wizard.buttonCancel.Enabled);

                    run.Click(run.Get<Button>("printButton"));
                    // The test print lands under Printed, named by the printer id plus -1, and the
                    // server's book still holds only the seeded printer.
                    Assert.Equal("^XA^FDTest^XZ", File.ReadAllText(Path.Combine(database, "Printed", properties.Id + "-1.lbl")));
                    Assert.Single(new StorageConnector(url).GetPrintersBook().Printers);
                    // With the test label gone, the next print fails and the error appears in a
                    // message box.
                    File.Delete(Path.Combine(database, "LabelTemplates", "test.lbl"));
                    run.Click(run.Get<Button>("printButton"));
                    Assert.StartsWith("Error when printing via the server. Test label file not found", Ui.LastMessage);

                    // Another printer and model picked after a visit to the finish page replace the
                    // grid's, and the settings made for the first printer are dropped.
                    run.Click(run.Wizard.buttonBack);
                    run.Click(run.Wizard.buttonBack);
                    choose(1, "My model is not in the list");
                    // The name typed earlier survives, while the connection and model follow the
                    // new choice and PrinterParams goes back to null.
                    Assert.Equal(new[] { "Shelf printer", printers.Items[1], "My model is not in the list", null }, new object[] { properties.Name, properties.ConnString, properties.PrinterModel, properties.PrinterParams });
                    Assert.False(run.Get<Button>("printButton").Enabled || run.Wizard.buttonCancel.Enabled);
                    properties.PrinterParams = "Copies=3;Landscape=True;PaperSize=A4";
                    Ui.Call(run.Form, "PropertyGrid1_PropertyValueChanged", null, new PropertyValueChangedEventArgs((GridItem)args[2], null));

                    // Cancel on the finish page saves the printer. The last entry in the server's
                    // book has the grid's id, name, connection and params, and the unlisted model
                    // is stored as an empty string.
                    run.Click(run.Wizard.buttonCancel);
                    Printer saved = new StorageConnector(url).GetPrintersBook().Printers.Last();
                    Assert.Equal(new[] { properties.Id, "Shelf printer", printers.Items[1], "", "Copies=3;Landscape=True;PaperSize=A4" }, new object[] { saved.Id, saved.PrinterName, saved.ConnectionString, saved.PrinterModel, saved.DevModeData });
                }
            }
            finally
            {
                server.Kill();
            }
        }

        [Fact]
        public void NamesTheNewPrinterUniquely()
        {
            Installer.Register(new[] { "n_3", "Local", Database(), "Local", "", "" });
            using (Run run = new Run("n_3"))
            {
                // An empty collection gives the base name; an existing Printer makes the next one
                // Printer 1.
                Assert.Equal("Printer", Ui.Call(run.Form, "GetPrinterName", new PrinterCollection(), null));
                Assert.Equal("Printer 1", Ui.Call(run.Form, "GetPrinterName", new PrinterCollection { new Printer { PrinterName = "Printer" } }, null));
            }
        }

        [Fact]
        public void HelpAndLinksOpenTheirPagesAndClosingEarlyAsks()
        {
            string bin = Ui.TempDir(), opened = Path.Combine(bin, "opened.txt"), path = System.Environment.GetEnvironmentVariable("PATH");
            // A script named xdg-open, placed first in PATH, appends each argument it gets to
            // opened.txt, so the pages the wizard opens can be read back. The colon is the Unix
            // PATH separator.
            File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$1\" >> \"" + opened + "\"\n");
            // The script has to be executable to be run from PATH.
            Process.Start("chmod", "+x \"" + Path.Combine(bin, "xdg-open") + "\"").WaitForExit();
            System.Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            Installer.Register(new[] { "h_3", "Local", Database(), "Local", "", "" });
            try
            {
                using (Run run = new Run("h_3"))
                {
                    // Each click starts its own xdg-open: wait for its page before the next click.
                    List<string> pages = new List<string>();
                    foreach (var (click, page) in new (Action, string)[] {
                        (() => run.Click(run.Wizard.buttonHelp), "category:262/"),
                        (() => Ui.Call(run.Form, "LinkLabel3_LinkClicked", null, null), "category:850/"),
                        (() => Ui.Call(run.Form, "LinkLabel4_LinkClicked", null, null), "category:851/"),
                        (() => Ui.Call(run.Form, "FinishLabel_LinkClicked", null, null), "50638/") })
                    {
                        click();
                        pages.Add("https://help.example/support/" + page);
                        // Waits up to the default 20 seconds for one line per click, then checks
                        // the lines in click order.
                        Assert.True(Ui.WaitFor(() => File.Exists(opened) && File.ReadAllLines(opened).Length == pages.Count));
                        Assert.Equal(pages, File.ReadAllLines(opened));
                    }

                    // Answering No to the exit question keeps the form open; Answer is then set
                    // back to Yes so that Close hides it.
                    Ui.Answer = text => DialogResult.No;
                    run.Form.Close();
                    Assert.Equal("Do you really want to exit?", Ui.LastMessage);
                    Assert.True(run.Form.Visible);
                    Ui.Answer = text => DialogResult.Yes;
                    run.Form.Close();
                    Assert.False(run.Form.Visible);
                }
            }
            finally
            {
                // PATH is restored even when a step fails, so other tests do not pick up the fake
                // xdg-open.
                System.Environment.SetEnvironmentVariable("PATH", path);
            }
        }
    }
}
