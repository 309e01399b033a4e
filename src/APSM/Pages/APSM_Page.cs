/*
 * Switches a frame among nine step pages, using a shared page number in Global.Config as the
 * single source of truth. The ball list box writes that number two-way, and the Next and Back
 * buttons change it after a range check. A multi-binding feeds the number and the nine page
 * instances to a converter that sets the frame content, so every change of the number, from any
 * source, updates both the list selection and the shown page.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;

namespace Norremex.APSM.Pages
{
    public partial class APSM_Page : Page
    {
        /// <summary>
        /// The allowed range comes from the number of items in the ball list, not from the length
        /// of the page array, so the two must stay in step.
        /// </summary>
        private int pageCount
        {
            get { return lbPageBallList.Items.Count; }
        }

        /// <summary>
        /// All nine pages are built once, when this page is built, and the same instances are
        /// handed to the frame on every switch.
        /// </summary>
        private Page[] page = new Page[]{
            new APSM_Page1(),
            new APSM_Page2(),
            new APSM_Page2_1(),
            new APSM_Page3(),
            new APSM_Page4(),
            new APSM_Page5(),
            new APSM_Page6(),
            new APSM_Page7(),
            new APSM_Page8()
        };
    public APSM_Page()
        {
            InitializeComponent();

            Global.setBinding(lbPageBallList, ListBox.SelectedValueProperty, Global.Config, "APSM_PageNo", BindingMode.TwoWay);
            // The converter gets its values in the order they are added: the page number first,
            // then the pages in array order.
            MultiBinding multiBinding = new MultiBinding()
            {
                Mode = BindingMode.OneWay,
                Converter = new Converters.SwitchConverter()
            };
            multiBinding.Bindings.Add(new Binding("APSM_PageNo") { Source = Global.Config });
            // A binding with a Source and no Path yields the source object itself, here the page
            // instance.
            multiBinding.Bindings.Add(new Binding() { Source = page[0], Mode = BindingMode.OneWay });
            multiBinding.Bindings.Add(new Binding() { Source = page[1], Mode = BindingMode.OneWay });
            multiBinding.Bindings.Add(new Binding() { Source = page[2], Mode = BindingMode.OneWay });
            multiBinding.Bindings.Add(new Binding() { Source = page[3], Mode = BindingMode.OneWay });
            multiBinding.Bindings.Add(new Binding() { Source = page[4], Mode = BindingMode.OneWay });
            multiBinding.Bindings.Add(new Binding() { Source = page[5], Mode = BindingMode.OneWay });
            multiBinding.Bindings.Add(new Binding() { Source = page[6], Mode = BindingMode.OneWay });
            multiBinding.Bindings.Add(new Binding() { Source = page[7], Mode = BindingMode.OneWay });
            multiBinding.Bindings.Add(new Binding() { Source = page[8], Mode = BindingMode.OneWay });
            APSM_Frame.SetBinding(ContentControl.ContentProperty, multiBinding);
        }

        private void Page_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            Log.ToConsole(LogMsgType.Incoming, "APSM_Page Loaded");
            // Each load starts again at the first page.
            Global.Config.APSM_PageNo = 0;
        }

        private void pageNavigate(float newPage)
        {
            // With nine list items, valid numbers are 0 to 8: Next from 8 gives 9 and Back from 0
            // gives -1, and both return here, leaving the number unchanged.
            if ((newPage < 0) || (newPage >= pageCount))
            {
                return;
            }

            Global.Config.APSM_PageNo = newPage;
        }

        private void btnPageNext_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Log.ToConsole(LogMsgType.Normal, "Click Next Page button");
            pageNavigate(Global.Config.APSM_PageNo + 1);
        }

        private void btnPageBack_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Log.ToConsole(LogMsgType.Normal, "Click Back Page button");
            pageNavigate(Global.Config.APSM_PageNo - 1);
        }

        private void lbPageBallList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Log.ToConsole(LogMsgType.Normal, " APSM_PageNo " + Global.Config.APSM_PageNo);
        }
    }
}
