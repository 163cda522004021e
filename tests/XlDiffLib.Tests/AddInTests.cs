/*
 * Exercises the Excel add-in the way Excel connects it, through IDTExtensibility2. Connect creates
 * an ExcelConnect, sets the trial start to today, puts the requested version into
 * EXCEL_STANDIN_VERSION before creating the Excel application, and connects while CloseForms
 * closes and records any form that appears. The tests then check either the ribbon XML and its
 * callbacks or the single command bar, depending on the version. They also check how disconnecting
 * treats that bar. The fields capture InstData.ExcelApp and the machine state before each test,
 * and Dispose clears the variable and puts both back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Extensibility;
using Xunit;
using XlDiffLib.Extensibility;
using XlDiffShimLib;
using Excel = Microsoft.Office.Interop.Excel;
using Office = Microsoft.Office.Core;

namespace XlDiffLib.Tests
{
    /// <summary>
    /// The add-in as Excel loads it: ExcelConnect connected to a new Excel of a given version, with a
    /// trial running. Each test puts back the shared Excel and the machine's state it found.
    /// </summary>
    public class AddInTests : IDisposable
    {
        /// <summary>
        /// ExcelAppNull is checked first, and null is kept when it is true. Dispose writes this
        /// value back after Connect has replaced InstData.ExcelApp.
        /// </summary>
        readonly Excel.Application priorExcel = InstData.ExcelAppNull ? null : InstData.ExcelApp;
        readonly MachineState machine = new MachineState();

        public void Dispose()
        {
            // Unset so that the version one test chose does not stay in the process environment
            // for the tests that run after it.
            Environment.SetEnvironmentVariable("EXCEL_STANDIN_VERSION", null);
            InstData.ExcelApp = priorExcel;
            machine.Dispose();
        }

        /// <summary>
        /// Handed to the ribbon's onLoad callback in Job4, so Invalidate only needs to exist.
        /// </summary>
        class Ribbon : IRibbonUI
        {
            public void Invalidate() { }
        }

        /// <summary>
        /// Carries a button's id and tag from the ribbon XML into the getImage and getVisible
        /// callbacks.
        /// </summary>
        class RibbonControl : IRibbonControl
        {
            public string Id { get; set; }
            public string Tag { get; set; }
        }

        /// <summary>
        /// Closes every form that shows while action runs or within waitMs after it, and returns the
        /// first one's text.
        /// </summary>
        static string CloseForms(Action action, int waitMs = 0)
        {
            string shown = null;
            using (TestKit.Answer(delegate (Form form)
            {
                // The ?? keeps only the first caption; later forms are still closed.
                shown = shown ?? form.Text;
                // BeginInvoke queues Close on the form's own message loop, so the form closes
                // after the handler has returned rather than inside it.
                form.BeginInvoke(new MethodInvoker(form.Close));
                return false;
            }))
            {
                action();
                // Pumps messages every 20 ms until some form has shown or waitMs has passed; with
                // waitMs 0 the end time is already reached, so only the single DoEvents below
                // runs.
                for (DateTime end = DateTime.Now.AddMilliseconds(waitMs); shown == null && DateTime.Now < end; Thread.Sleep(20))
                    Application.DoEvents();
                // Runs any Close queued by BeginInvoke before the answering handler is disposed.
                Application.DoEvents();
            }
            return shown;
        }

        static ExcelConnect Connect(string version, out Excel.Application app)
        {
            ExcelConnect addIn = new ExcelConnect();
            // Starts the trial today, so the connection sees a running trial.
            MachineState.SetTrialStart(DateTime.Today);

            Environment.SetEnvironmentVariable("EXCEL_STANDIN_VERSION", version);
            Excel.Application excel = new Excel.ApplicationClass();
            Array custom = new object[0];
            // Connecting at startup is expected to show no form at all.
            Assert.Null(CloseForms(delegate
            {
                ((IDTExtensibility2)addIn).OnConnection(excel, ext_ConnectMode.ext_cm_Startup, new object(), ref custom);
            }));
            app = excel;
            return addIn;
        }

        static void Disconnect(ExcelConnect addIn, ext_DisconnectMode mode)
        {
            Array custom = new object[0];
            ((IDTExtensibility2)addIn).OnDisconnection(mode, ref custom);
        }

        static Office.CommandBar OnlyBar(Excel.Application app)
        {
            // Fails on a second bar, so a non-null result is the one and only bar, and null means
            // there are none.
            Office.CommandBar found = null;
            foreach (Office.CommandBar bar in app.CommandBars)
            {
                Assert.Null(found);
                found = bar;
            }
            return found;
        }

        static Office.CommandBarControl[] ControlsOf(Office.CommandBarControls controls)
        {
            // Copies the COM collection into an array so the tests can index it from 0.
            List<Office.CommandBarControl> list = new List<Office.CommandBarControl>();
            foreach (Office.CommandBarControl control in controls)
                list.Add(control);
            return list.ToArray();
        }

        [Fact]
        public void Job1_ConnectingTakesTheHostBehindTheLicence()
        {
            Excel.Application app;
            ExcelConnect addIn = Connect("16.0", out app);

            Assert.Same(app, InstData.ExcelApp);
            Assert.False(InstData.StandAlone);
            // After connecting, the thread culture is expected to be en-US.
            Assert.Equal("en-US", Thread.CurrentThread.CurrentCulture.Name);
            Assert.NotEqual("", addIn.GetCustomUI("Microsoft.Excel.Workbook"));
        }

        [Fact]
        public void Job4_RibbonCallbacksAreTheAddInsPublicMethods()
        {
            Excel.Application app;
            ExcelConnect addIn = Connect("16.0", out app);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(addIn.GetCustomUI("Microsoft.Excel.Workbook"));

            Ribbon ribbon = new Ribbon();
            // The onLoad attribute names a public ExcelConnect method, which is invoked with the
            // ribbon.
            typeof(ExcelConnect).GetMethod(doc.DocumentElement.GetAttribute("onLoad")).Invoke(addIn, new object[] { ribbon });
            string tags = "";
            foreach (XmlElement button in doc.GetElementsByTagName("button", doc.DocumentElement.NamespaceURI))
            {
                RibbonControl control = new RibbonControl { Id = button.GetAttribute("id"), Tag = button.GetAttribute("tag") };
                // GetAttribute gives an empty string for a missing tag, so "enru" means exactly
                // two buttons carry the tags en and ru, in that order.
                tags += control.Tag;
                // onAction is only checked to exist, never invoked.
                Assert.NotNull(typeof(ExcelConnect).GetMethod(button.GetAttribute("onAction")));
                if (button.HasAttribute("getImage"))
                    Assert.NotNull(typeof(ExcelConnect).GetMethod(button.GetAttribute("getImage")).Invoke(addIn, new object[] { control }));
                if (button.HasAttribute("getVisible"))
                    Assert.Equal(true, typeof(ExcelConnect).GetMethod(button.GetAttribute("getVisible")).Invoke(addIn, new object[] { control }));
            }
            Assert.Equal("enru", tags);
            // Eight buttons in total.
            Assert.Equal(8, doc.GetElementsByTagName("button", doc.DocumentElement.NamespaceURI).Count);
        }

        [Fact]
        public void Job5_CommandBarButtonsRunTheirJobs()
        {
            Excel.Application app;
            // Version 11.0 gets a command bar rather than a ribbon.
            Connect("11.0", out app);
            Office.CommandBar bar = OnlyBar(app);
            Office.CommandBarControl[] controls = ControlsOf(bar.Controls);

            Assert.True(bar.Visible);
            // The bar holds a button, a help popup and a language popup, in that order.
            Assert.Equal(3, controls.Length);
            Assert.IsType<Office.CommandBarButton>(controls[0]);
            Office.CommandBarControl[] help = ControlsOf(((Office.CommandBarPopup)controls[1]).Controls);
            Assert.Equal(5, help.Length);
            Office.CommandBarControl[] languages = ControlsOf(((Office.CommandBarPopup)controls[2]).Controls);
            // The language entries are captioned with the native names of en and ru.
            Assert.Equal(new string[] { new CultureInfo("en").NativeName, new CultureInfo("ru").NativeName },
                new string[] { languages[0].Caption, languages[1].Caption });

            // The fourth help entry must show, within 3000 ms, a form whose caption contains
            // "102".
            Assert.Contains("102", CloseForms(delegate { ((Office.CommandBarButton)help[3]).Execute(); }, 3000));
        }

        [Fact]
        public void Job16_UnloadKeepsThePlaceAndTheUserClosingDeletesTheBar()
        {
            Excel.Application app;
            ExcelConnect addIn = Connect("11.0", out app);
            Office.CommandBar bar = OnlyBar(app);
            // Moves the bar away from its default place, so the next connection shows whether that
            // place was kept.
            bar.Position = Office.MsoBarPosition.msoBarFloating;
            bar.Left = 123;
            bar.Top = 45;
            Disconnect(addIn, ext_DisconnectMode.ext_dm_HostShutdown);
            // A host shutdown leaves the same bar object in place.
            Assert.Same(bar, OnlyBar(app));

            addIn = Connect("11.0", out app);
            bar = OnlyBar(app);
            Assert.Equal(Office.MsoBarPosition.msoBarFloating, bar.Position);
            Assert.Equal(123, bar.Left);
            Assert.Equal(45, bar.Top);
            // A user-closed disconnection deletes the bar, so none remains.
            Disconnect(addIn, ext_DisconnectMode.ext_dm_UserClosed);
            Assert.Null(OnlyBar(app));
        }

        /// <summary>
        /// 12.0 gets no bar. 11.0 gets a bar whose first button shows an icon and caption. An
        /// unreadable version such as "x.0" also gets a bar, but with a caption only.
        /// </summary>
        [Theory]
        [InlineData("12.0", false, null)]
        [InlineData("11.0", true, Office.MsoButtonStyle.msoButtonIconAndCaption)]
        [InlineData("x.0", true, Office.MsoButtonStyle.msoButtonCaption)]
        public void RibbonFromVersion12_OlderOrUnreadableGetsTheBar(string version, bool bar, Office.MsoButtonStyle? style)
        {
            Excel.Application app;
            Connect(version, out app);

            Assert.Equal(bar, OnlyBar(app) != null);
            if (bar)
                Assert.Equal(style, ((Office.CommandBarButton)ControlsOf(OnlyBar(app).Controls)[0]).Style);
        }
    }
}
