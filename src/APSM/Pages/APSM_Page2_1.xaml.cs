/*
 * Page with six combo boxes whose selections are the ChNumber parameters for Pan, Tilt, Roll,
 * Shot, Surround and PanReset, each tied to a slider, flag labels and a Param through three
 * dictionaries. The constructor fills these maps and sets up every linked control. On each
 * selection change the handler refreshes the box's linked controls and recolours all boxes to mark
 * duplicates. It then pushes and re-reads parameters over the link only when there are no
 * duplicates, a link is open and the selection matches the stored value.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

using Norremex.APSM;
using Norremex.APSM.Struct;

namespace Norremex.APSM.Pages
{
    /// <summary>
    /// APSM_Page2_1.xaml 的互動邏輯
    /// </summary>
    public partial class APSM_Page2_1 : Page
    {
        /// <summary>
        /// All three maps are keyed by the same six combo boxes, so the handler can index each one
        /// by its sender.
        /// </summary>
        private Dictionary<ComboBox, Norremex.Controls.Slider> sldChNumberA;
        private Dictionary<ComboBox, Norremex.Controls.FlagLabel[]> flgChNumberA;
        private Dictionary<ComboBox, Param> paramChNumberA;
        public APSM_Page2_1()
        {
            this.InitializeComponent();

            sldChNumberA = new Dictionary<ComboBox, Controls.Slider>()
            {
                { ChNumber_Pan, Pan }, { ChNumber_Tilt, Tilt }, { ChNumber_Roll, Roll }, { ChNumber_Shot, Shot },
                { ChNumber_Surround, Surround }, { ChNumber_PanReset, PanReset },
            };
            // Pan, Tilt and Roll get empty arrays, so the flag-label loops do nothing for them.
            flgChNumberA = new Dictionary<ComboBox, Controls.FlagLabel[]>()
            {
                { ChNumber_Pan, new Norremex.Controls.FlagLabel[]{} }, { ChNumber_Tilt, new Norremex.Controls.FlagLabel[]{} }, { ChNumber_Roll, new Norremex.Controls.FlagLabel[]{} }, { ChNumber_Shot, new Norremex.Controls.FlagLabel[]{Shot_1, Shot_2} },
                { ChNumber_Surround, new Norremex.Controls.FlagLabel[]{Surround_1, Surround_2} }, { ChNumber_PanReset, new Norremex.Controls.FlagLabel[]{PanReset_1, PanReset_2} },
            };
            paramChNumberA = new Dictionary<ComboBox, Param>()
            {
                { ChNumber_Pan, Param.ChNumber_Pan }, { ChNumber_Tilt, Param.ChNumber_Tilt }, { ChNumber_Roll, Param.ChNumber_Roll }, { ChNumber_Shot, Param.ChNumber_Shot },
                { ChNumber_Surround, Param.ChNumber_Surround }, { ChNumber_PanReset, Param.ChNumber_PanReset },
            };


            // Every combo box is configured before its slider and flag labels are bound to the
            // box's Param.
            foreach (ComboBox box in sldChNumberA.Keys)
            {
                Global.setComboBox(box);
            }

            foreach (KeyValuePair<ComboBox, Norremex.Controls.Slider> keyValue in sldChNumberA)
            {
                Global.setRadioSlider(keyValue.Value, paramChNumberA[keyValue.Key]);
                foreach (var flagLabel in flgChNumberA[keyValue.Key])
                {
                    Global.setRadioFlagLabel(flagLabel, paramChNumberA[keyValue.Key]);
                }
            }

        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            Log.ToConsole(LogMsgType.Incoming, "APSM_Page2_1 Loaded");
            Global.Informations.Page = 2;

        }

        /// <summary>
        /// Any sender that is not one of the six mapped boxes makes the dictionary lookups below
        /// throw KeyNotFoundException.
        /// </summary>
        private void ChNumber_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
                ComboBox box = (ComboBox)sender;
                Param parm = (Param)Enum.Parse(typeof(Param), box.Name);

                Global.setRadioSlider(sldChNumberA[box], paramChNumberA[box]);
                foreach (var flagLabel in flgChNumberA[box])
                {
                    Global.setRadioFlagLabel(flagLabel, paramChNumberA[box]);
                }

                // Duplicates are checked after the linked controls are refreshed, so a clash still
                // updates the UI but sends nothing.
                if (hasRepeated() == true)
                {
                    return;
                }

                if (Global.commProcess == null || !Global.Config.OnConnected)
                {
                    return;
                }

                // The unboxing cast throws unless SelectedValue holds a boxed float; the update
                // runs only when the selection equals the stored UIValue.
                if ((float)box.SelectedValue != Global.Informations.GetParameterProperty(paramChNumberA[box]).UIValue)
                {
                    return;
                }
                else
                {
                    // Pushes the parameters first, then requests them back.
                    Global.commProcess.UpdateParameters();
                    Global.commProcess.AskParameters();
                }
        }

        /// <summary>
        /// Groups the boxes by their stored UIValue and recolours every box, yellow for a clash and
        /// white otherwise. For example, if Pan and Tilt both hold 3, both turn yellow and the
        /// result is true.
        /// </summary>
        private bool hasRepeated()
        {
            bool repeatFlag = false;
            Dictionary<float, List<ComboBox>> RepeatedDict = new Dictionary<float, List<ComboBox>>();
            float newValue;
            foreach (KeyValuePair<ComboBox, Param> keyValue in paramChNumberA)
            {
                newValue = Global.Informations.GetParameterProperty(keyValue.Value).UIValue;

                if (!RepeatedDict.ContainsKey(newValue))
                {
                    RepeatedDict.Add(newValue, new List<ComboBox>());
                }
                RepeatedDict[newValue].Add(keyValue.Key);
            }

            foreach (KeyValuePair<float, List<ComboBox>> keyValue in RepeatedDict)
            {
                // A value of 0 is exempt, so any number of boxes can share 0 and stay white.
                if (keyValue.Key != 0 && RepeatedFiliter(keyValue.Value))
                {
                    repeatFlag = true;
                    foreach (ComboBox box in keyValue.Value)
                    {
                        box.Foreground = Brushes.Black;
                        box.Background = Brushes.Yellow;
                    }
                }
                else
                {
                    foreach (ComboBox box in keyValue.Value)
                    {
                        box.Foreground = Brushes.Black;
                        box.Background = Brushes.White;
                    }
                }
            }
            return repeatFlag;
        }

        /// <summary>
        /// Each list holds at least one box, because a list is created only when a box is added to
        /// it, so this is true exactly when two or more boxes share a value.
        /// </summary>
        private bool RepeatedFiliter(List<ComboBox> ComboBoxList)
        {
            if (ComboBoxList.Count == 1) return false;
            return true;
        }
    }
}
