/*
 * Shows D6272 cloud-base readings in a window. The constructor builds a D6272Presenter with the
 * form as its view, calls LoadGlobalDataFromFile and takes the window title from the presenter.
 * Display updates arrive through the public setters; each one re-posts itself to the window thread
 * before it touches any control. SetData also asks the presenter whether the average meets a storm
 * criterion, keeps the answer in a field and raises Storm. The timer then repeats that answer as
 * TimerStorm on each tick. Menu items, the IHandler members and the XML save and load calls hand
 * straight to the presenter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using CYVENIA.Communication;
using CYVENIA.Meteo.Service;

namespace CYVENIA.Meteo.D6272
{
    /// <summary>
    /// Окно облакомера D6272: нижняя граница облаков, слои, балл и состояние прибора.
    /// </summary>
    [Description("D6272")]
    public partial class D6272Form : Form, D6272Interface, IHandler
    {
        private D6272Presenter presenter;
        /// <summary>
        /// This is null until SetData first runs. After that it is true when the presenter returned
        /// a criterion for the average, and false when it returned null or the average was null.
        /// Every TimerStorm event carries this value, so ticks before the first packet send null.
        /// </summary>
        private bool? storm;

        public event EventHandler<TimerEventArgs> TimerStorm;
        public event EventHandler<StormEventArgs> Storm;

        public D6272Form(string name, ILink link, XmlElement parameters)
        {
            InitializeComponent();

            presenter = new D6272Presenter(name, this, link, parameters);
            presenter.LoadGlobalDataFromFile();
            Text = presenter.Text;
        }

        /// <summary>
        /// Пакеты и таймаут приходят в потоке порта: вызов переносится в поток окна.
        /// </summary>
        private bool InvokeOnWindowThread(Action action)
        {
            // On the window thread this returns false, and the caller goes on to update its
            // controls itself. On any other thread it queues the action with BeginInvoke, which
            // does not wait, and returns true so the caller stops. Each setter passes a lambda
            // that calls itself again, so that second call runs on the window thread and gets
            // false here.
            if (!InvokeRequired)
                return false;

            BeginInvoke(action);
            return true;
        }

        public void SetData(int? layer_1, int? layer_2, int? layer_3, bool? vertical, string text)
        {
            // The short overload shows the first layer as the average too. For example,
            // SetData(800, 1200, null, true, s) puts 800 in both the average and layer 1 labels,
            // 1200 in layer 2 and null in layer 3.
            SetData(layer_1, layer_1, layer_2, layer_3, vertical, text);
        }

        public void SetData(int? average, int? layer_1, int? layer_2, int? layer_3, bool? vertical, string text, bool update = false)
        {
            if (InvokeOnWindowThread(() => SetData(average, layer_1, layer_2, layer_3, vertical, text, update)))
                return;

            averageLabel.SetValue(average);
            layer1Label.SetValue(layer_1);
            layer2Label.SetValue(layer_2);
            layer3Label.SetValue(layer_3);
            // A null flag clears the label, and true or false picks one of the two texts.
            verticalLabel.Text = vertical == null ? "" : (vertical.Value ? "Вертикальная видимость: да" : "Вертикальная видимость: нет");
            statusLabel.Text = text;

            // With no average there is no check, so storm becomes false. Otherwise any non-null
            // result from ApplyStormCriteria counts as a storm, and that result is passed on in
            // StormEventArgs. After this line storm is never null again.
            double? criterion = average == null ? null : presenter.ApplyStormCriteria(average.Value, false);
            storm = criterion != null;
            averageLabel.Storm = storm.Value;
            // Storm is raised after every completed update, whether or not a storm was found, so
            // listeners can also see it end.
            if (Storm != null)
                Storm(this, new StormEventArgs(criterion, false));
        }

        public string Status
        {
            get { return statusLabel.Text; }
            set
            {
                // The lambda assigns the property again, so the re-posted call goes back through
                // this setter on the window thread.
                if (InvokeOnWindowThread(() => Status = value))
                    return;

                statusLabel.Text = value;
            }
        }

        public void AddListMessToListState(IList<string> listMess, Color color)
        {
            if (InvokeOnWindowThread(() => AddListMessToListState(listMess, color)))
                return;

            // Messages are appended after any already listed, each in the given colour; only
            // ClearListState removes them.
            foreach (string message in listMess)
                stateListView.Items.Add(message).ForeColor = color;
        }

        public void ChangeGeneralStatus(string state, Color color)
        {
            if (InvokeOnWindowThread(() => ChangeGeneralStatus(state, color)))
                return;

            generalStatusLabel.Text = state;
            generalStatusLabel.ForeColor = color;
        }

        public void SetVV(bool VV)
        {
            if (InvokeOnWindowThread(() => SetVV(VV)))
                return;

            vvLabel.Visible = VV;
        }

        public void SetAMS(string value)
        {
            if (InvokeOnWindowThread(() => SetAMS(value)))
                return;

            scoreLabel.Text = "Балл: " + value;
        }

        public void ClearListState()
        {
            if (InvokeOnWindowThread(ClearListState))
                return;

            stateListView.Items.Clear();
        }

        private void stormTimer_Tick(object sender, EventArgs e)
        {
            // Repeats the last answer from SetData, so listeners get it again on each tick even
            // when no new packet arrives.
            if (TimerStorm != null)
                TimerStorm(this, new TimerEventArgs(storm));
        }

        private void controlMenuItem_Click(object sender, EventArgs e)
        {
            presenter.ShowControlDialog();
        }

        private void criteriaMenuItem_Click(object sender, EventArgs e)
        {
            presenter.RunCriteriaDialog();
        }

        private void chartMenuItem_Click(object sender, EventArgs e)
        {
            presenter.RunChartViewer("Layer_1", "Layer_2", "Layer_3", "VV");
        }

        private void reportMenuItem_Click(object sender, EventArgs e)
        {
            presenter.RunReportViewer();
        }

        string IHandler.Name
        {
            get { return presenter.Name; }
            // Renaming also refreshes the window title, which the presenter builds.
            set
            {
                presenter.Name = value;
                Text = presenter.Text;
            }
        }

        void IHandler.Close()
        {
            // The timer is stopped first, so no TimerStorm is raised while the presenter and the
            // form are being closed.
            stormTimer.Stop();
            presenter.Close();
            Close();
        }

        public XmlElement FillXmlElement(XmlElement xmlElement)
        {
            return presenter.FillXmlElement(xmlElement);
        }

        public void LoadFromElement(XmlElement xmlElement)
        {
            presenter.LoadFromElement(xmlElement);
        }
    }
}
