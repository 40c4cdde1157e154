/*
 * Builds WPF edit forms at run time from an array of edit descriptors, stacking a caption and a
 * fitting control for each into a DockPanel and docking every control to the top. Load dispatches
 * on the exact runtime type of each descriptor's Edit: range edits get a text box, error line and
 * slider, option edits get radio buttons, a combo box or check boxes, and text edits get a
 * filtered text box. Group descriptors recurse into a nested panel. Controls update the
 * descriptors through event handlers, and the descriptors reach the controls through the
 * ExchangeSourceData delegate each builder installs. Two static fields, a focus flag and a radio
 * group counter, are shared by every form built in the process.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Sharp.Infra.Common;
using Sharp.Infra.Services;
using Sharp.Infra.ViewModelHelpers;

namespace Sharp.Infra.View
{
    public static class AutoForm
    {
        /// <summary>
        /// Set once the first TextBox has been focused. It is static, so it spans nested group
        /// panels, and only LoadControls clears it.
        /// </summary>
        static bool _focusSeted = false;
        /// <summary>
        /// Numbers radio button groups so each option set gets its own GroupName; it wraps to 0
        /// after 99.
        /// </summary>
        static int groupcounter;

        /// <summary>
        /// Entry point: resets the focus flag so the new form focuses its first text box, then
        /// builds it. Passing lv adds arrow-key navigation of that list.
        /// </summary>
        public static void LoadControls(DockPanel stk, ItemUiEdit[] props, ListView lv = null)
        {
            _focusSeted = false;
            Load(stk, props, lv);
        }

        private static void Load(DockPanel stk, ItemUiEdit[] props, ListView lv = null)
        {

            // Any earlier form in the panel is discarded first, even when props is null.
            stk.Children.Clear();

            // With LastChildFill off, the last control keeps its own size instead of stretching
            // over the remaining space.
            stk.LastChildFill = false;

            if (props == null)
            {
                return;
            }

            foreach (var item in props)
            {
                // Null entries are skipped.
                if (item != null)
                {


                    var valInfo = item.Info;

                    // Exact type test: a subclass of GroupUiEdit is not treated as a group and
                    // falls through to the cast below.
                    if (item.GetType() == typeof(GroupUiEdit))
                    {
                        ConfigGroupUi(stk, (GroupUiEdit)item);
                        continue;
                    }

                    // Every non-group item is taken to be a ValUiEdit, and its Edit picks the
                    // control.
                    var itemVal = ((ValUiEdit)item).Edit;



                    if (valInfo != null)
                    {
                        var tb = new TextBlock()
                        {

                            Text = valInfo.Label,
                            Foreground = Application.Current.FindResource("CaptionBrush") as Brush,
                            TextWrapping = TextWrapping.Wrap
                        };

                        // Only captions after the first child get 10 units of space above them, so
                        // the form starts flush at the top.
                        if (stk.Children.Count > 0)
                        {
                            tb.Margin = new Thickness(0, 10, 0, 0);
                        }

                        stk.Children.Add(tb);
                        DockPanel.SetDock(tb, Dock.Top);
                    }


                    // Exact type tests again: an Edit matching none of these branches gets only
                    // its caption. The range types are tested before IValueOptEdit, which uses is
                    // and so also matches subclasses.
                    if (itemVal.GetType() == typeof(RangeEdit))
                    {
                        var rgEditObj = (RangeEdit)itemVal;
                        // Min and Max are widened to double for the slider.
                        double min = Convert.ToDouble(rgEditObj.Min);
                        double max = Convert.ToDouble(rgEditObj.Max);

                        LoadEditRangeControls(stk, min, max, itemVal);

                    }
                    else if (itemVal.GetType() == typeof(RangeIntAsDecimaEdit))
                    {
                        var rgEditObj = (RangeIntAsDecimaEdit)itemVal;
                        double min = Convert.ToDouble(rgEditObj.Min);
                        double max = Convert.ToDouble(rgEditObj.Max);

                        // With decimal places, the control shows Min and Max divided by
                        // 10^DecPlaces; see LoadEditRangeControls.
                        LoadEditRangeControls(stk, min, max, itemVal, rgEditObj.DecPlaces);
                    }

                    else if (itemVal.GetType() == typeof(RangeEdit<byte>))
                    {
                        var rgEditObj = (RangeEdit<byte>)itemVal;


                        LoadEditRangeControls(stk, rgEditObj.Min, rgEditObj.Max, itemVal);
                    }
                    else if (itemVal.GetType() == typeof(RangeEdit<ushort>))
                    {
                        var rgEditObj = (RangeEdit<ushort>)itemVal;

                        LoadEditRangeControls(stk, rgEditObj.Min, rgEditObj.Max, itemVal);

                    }

                    else if (itemVal is IValueOptEdit)
                    {

                        ConfigOptionControl(stk, (IValueOptEdit)itemVal);
                    }

                    else if (itemVal.GetType() == typeof(StringLcdEdit))
                    {
                        var lcdEdit = (StringLcdEdit)itemVal;


                        var txb = new TextBox();






                        ConfigTextbox(txb, lcdEdit);


                        stk.Children.Add(txb);

                        DockPanel.SetDock(txb, Dock.Top);


                    }

                    //focus decision
                    if (!_focusSeted)
                    {
                        // Only direct children of this panel are searched, so a text box inside a
                        // group is focused by the nested Load call. The check runs after every
                        // item, so the first text box in form order wins and the flag stops later
                        // searches.
                        var tbs = (stk.Children).OfType<TextBox>();
                        if (tbs != null && tbs.Count() > 0)
                        {
                            tbs.First().Focus();
                            tbs.First().SelectAll();
                            _focusSeted = true;

                        }
                    }
                }
            }

            // Key navigation is wired once, after all items; nested groups never get lv.
            if (lv != null)
            {
                ConfigStkkeys(stk, lv);
            }

        }



        /// <summary>
        /// Wraps the group's children in a GroupBox titled with its label, or in a bare panel with
        /// the same top margin when the label is missing or empty. It fills the panel by calling
        /// Load recursively without a list view, so the focus flag is not reset.
        /// </summary>
        public static void ConfigGroupUi(DockPanel stk, GroupUiEdit g)
        {
            var groupPanel = new DockPanel();

            if (g.Info != null && g.Info.Label != "")
            {
                var gb = new GroupBox() { Header = new Label { Content = g.Info.Label }, Content = groupPanel, Margin = new Thickness(0, 10, 0, 0) };
                stk.Children.Add(gb);
                DockPanel.SetDock(gb, Dock.Top);
            }
            else
            {
                groupPanel.Margin = new Thickness(0, 10, 0, 0);
                stk.Children.Add(groupPanel);
                DockPanel.SetDock(groupPanel, Dock.Top);

            }



            Load(groupPanel, g.Children);
        }

        private static void ConfigOptionControl(DockPanel stk, IValueOptEdit v)
        {

            // Picks the control from two facts: allowing more than one selection adds 2, and
            // having more than three options adds 1. So 0 gives radio buttons, 1 a combo box and 2
            // check boxes; for example, MaxSelected 1 with five options gives 1, a combo box.
            int opcao = 0;
            if(v.MaxSelected>1)
            {
                opcao = opcao + 2;
                
            }

            if (Services.Services.Enumerable.Count(v.Options)>3)
            {
                opcao++;
            }

            switch (opcao)
            {
                default:
                    {
                        return;
                    }
                case 0:
                    {
                        ConfigRadioButton(stk, v);
                        return;
                    }
                case 1:
                    {
                        ConfigCombobox(stk, v);
                        return;
                    }
                case 2:
                    {
                        ConfigCheckBoxes(stk, v);
                        return;
                    }
                case 3:
                    {
                        return;
                    }


            }





        }

        /// <summary>
        /// Creates one radio button per option, all sharing a GroupName built from groupcounter, so
        /// only this set is mutually exclusive. The Tag holds what a selection writes to v.Value:
        /// the option's Value for IValueItemVm options, otherwise its position (0, 1, 2...).
        /// </summary>
        private static void ConfigRadioButton( DockPanel stk,  IValueOptEdit v)
        {

            int idx = 0;

            var rdbMargin = new Thickness(5, 10, 5, 10);









            foreach (var op in v.Options)
            {
                var rdb = new RadioButton()
                {
                    Content = op.ToString(),
                    GroupName = "group" + groupcounter.ToString(),
                    Margin = rdbMargin
                };
                if (op is IValueItemVm)
                {
                    rdb.Tag = (op as IValueItemVm).Value;
                }
                else
                {
                    rdb.Tag = idx;
                }

                // The handler is attached before IsChecked is set below, so the button matching
                // the current value fires Checked at once and writes its Tag back into v.Value.
                rdb.Checked+=(sender, e)=> {
                    v.Value = ((RadioButton)sender).Tag;
                
                };
                // Equals compares boxed values by type too, so an int index Tag only matches when
                // v.Value holds an int with the same number.
                rdb.IsChecked = rdb.Tag.Equals(v.Value);


                stk.Children.Add(rdb);

                DockPanel.SetDock(rdb, Dock.Top);

                idx++;

            }

            groupcounter++;

            // After 100 sets the names start again at "group0".
            if (groupcounter == 100)
            {
                groupcounter = 0;
            }


        }

        /// <summary>
        /// Creates one two-way bound check box per option, each bound to v.Value through a
        /// converter with a per-option parameter. IValueItemVm options pass their Model. String
        /// options pass a position (0, 1, 2...) when v.Value is an IList, or a bit (1, 2, 4...)
        /// when it is not, so three string options on a flags value get 1, 2 and 4. Any other
        /// option type throws ArgumentException.
        /// </summary>
        private static void ConfigCheckBoxes( DockPanel stk, IValueOptEdit v)
        {

         


            // Null until the first string option, which seeds it as 0 for list positions or 1 for
            // the lowest bit.
            int? counter = null;


                foreach (var op in v.Options)
                {


                    var cbx = new CheckBox();


                    var cbxBinding = new Binding()
                    {
                        Mode = BindingMode.TwoWay,
                        Source = v,
                        Path = new PropertyPath("Value"),
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                    };



                    if (op is IValueItemVm)
                    {
                        cbx.Content = (op as IValueItemVm).DisplayMember;


                        cbxBinding.ConverterParameter = (op as IValueItemVm).Model;
                    }

                    else
                    {
                        if (!(op is string))
                        {
                            throw new ArgumentException("Valor de opção diferente de string ou IValueItemVm");
                        }

                        cbx.Content = op as string;
                            if (v.Value is IList)
                        {
                            
                                if (counter == null)
                                {
                                    counter = 0;
                                }
                                cbxBinding.ConverterParameter = counter;
                                counter = counter + 1;
                            }
                            else
                            {
                                if (counter == null)
                                {
                                    counter = 1;
                                }
                                cbxBinding.ConverterParameter = counter;
                                counter = counter << 1;
                            }
                        }
                        // The converter follows the type v.Value has at build time:
                        // BoolToListConverter for lists, EnumFlagConverter otherwise.
                        if (v.Value is IList)
                        {
                            cbxBinding.Converter = new BoolToListConverter();
                        }
                        else
                        {
                            cbxBinding.Converter = new EnumFlagConverter();
                        }


                    cbx.SetBinding(CheckBox.IsCheckedProperty, cbxBinding);




                    stk.Children.Add(cbx);
                    DockPanel.SetDock(cbx, Dock.Top);
                }
            }

        

        /// <summary>
        /// Moves lv's selection from the keyboard by handling KeyDown on the panel's parent. Up
        /// steps back and wraps from the first item to the last; Down and Return step forward and
        /// wrap from the last item to the first.
        /// </summary>
        private static void ConfigStkkeys(DockPanel stk, ListView lv)
        {

            // stk.Tag marks a panel whose parent already has the handler, so rebuilding the form
            // does not stack handlers. If the parent is missing or is not a UIElement, no handler
            // is added and the Tag stays null, so a later call tries again.
            if (stk.Tag == null)
            {
                var parent = stk.Parent;

                if (parent != null && parent is UIElement)
                {
                    (parent as UIElement).KeyDown += (sender, e) =>
                    {
                        int newIndex = 0;
                        switch (e.Key)
                        {
                            case System.Windows.Input.Key.Up:
                                {
                                    newIndex = lv.Items.IndexOf(lv.SelectedItem);
                                    // With no selection IndexOf gives -1, so Up picks the last item
                                    // and Down picks index 0.
                                    if (newIndex <= 0)
                                    {
                                        newIndex = lv.Items.Count - 1;
                                    }
                                    else
                                    {
                                        newIndex--;
                                    }


                                    lv.SelectedItem = lv.Items[newIndex];

                                    break;
                                }
                            case System.Windows.Input.Key.Return:
                            case System.Windows.Input.Key.Down:
                                {

                                    newIndex = lv.Items.IndexOf(lv.SelectedItem) + 1;
                                    if (newIndex >= lv.Items.Count)
                                    {
                                        newIndex = 0;
                                    }
                                    lv.SelectedItem = lv.Items[newIndex];

                                    break;
                                }
                        }
                    };

                    stk.Tag = "ConfigStkkeysAdded!";
                }
            }


        }




        /// <summary>
        /// Shows se.Value in a fixed-height box and keeps the two in step. Each TextChanged writes
        /// the text to se.Value, and se.ExchangeSourceData lets the model push a new string in or
        /// read the current text.
        /// </summary>
        public static void ConfigTextbox(TextBox txb, StringLcdEdit se)
        {
            txb.Text = se.Value.ToString();
            txb.Height = 30;
            txb.Padding = new Thickness(5, 0, 5, 0);
            txb.VerticalContentAlignment = VerticalAlignment.Center;


            if (se.IsOnlyUpperCase())
            {
                txb.CharacterCasing = CharacterCasing.Upper;
            }
                
            txb.PreviewTextInput += (sender, e) => {



                // Each typed chunk is judged by its first character only.
                e.Handled = !se.IsValidChar(e.Text[0]);



                // Letters get through whenever the box forces upper case, whatever IsValidChar
                // says about the letter as typed.
                if (Char.IsLetter(e.Text[0]) && ((TextBox)sender).CharacterCasing == CharacterCasing.Upper)
                {
                    e.Handled = false;
                }



            };

            // A non-null value replaces the text only when it differs, which fires TextChanged and
            // writes se.Value; a null value just reads the text. The caret index is saved and
            // restored so the cursor stays put while the model rewrites the text.
            se.ExchangeSourceData = value => {


                if (value != null)
                {
                    string newVal = (string)value;
                    if (newVal != txb.Text)
                    {


                        int tmpCaret = txb.CaretIndex;
                        txb.Text = newVal;
                        txb.CaretIndex = tmpCaret;
                    }
                }

                return txb.Text;



            };



            txb.TextChanged += (s, e) =>
            {

                se.Value = txb.Text;
            };
        }

        /// <summary>
        /// Adds the combo box to the panel first, docked at the top, then sets it up through the
        /// overload below.
        /// </summary>
        public static void ConfigCombobox(DockPanel stk, IValueOptEdit oe)
        {
            ComboBox cbo = new ComboBox();






            stk.Children.Add(cbo);

            DockPanel.SetDock(cbo, Dock.Top);


ConfigCombobox(cbo, oe);


        }

        /// <summary>
        /// The selected index is the value, so option order must match the model values; writes
        /// cast the index to byte, and an empty selection writes nothing.
        /// </summary>
        public static void ConfigCombobox(ComboBox cbo, IValueOptEdit oe)
        {
            cbo.ItemsSource = oe.Options;
            cbo.Height = 30;

            // If the options match both interfaces, the StringObj path "s" set next wins.
            if (oe.Options is IEnumerable<IDisplayableMember>)
            {
                cbo.DisplayMemberPath = "DisplayMember";
            }

            if (oe.Options is IEnumerable<StringObj>)
            {
                cbo.DisplayMemberPath = "s";
            }


            // oe.Value is unboxed straight to int, so it must hold a boxed int when the form is
            // built.
            cbo.SelectedIndex = (int)oe.Value;

            cbo.SelectionChanged += (s, e) =>
            {

                // An empty selection gives index -1, which the byte cast would turn into 255.
                if (cbo.SelectedIndex >= 0)
                    oe.Value = (byte)cbo.SelectedIndex;

            };

            
            // A non-null value must be a boxed int and selects that index. The delegate returns
            // the current index, which is -1 when nothing is selected.
            oe.ExchangeSourceData = (value) =>
            {

                if (value != null)
                {
                    cbo.SelectedIndex = (int)value;
                }

                return cbo.SelectedIndex;
            };
        }

        /// <summary>
        /// Builds a text box, a red error line and a slider for a numeric value and keeps them in
        /// step. With decPlaces 0 the slider spans min..max in steps of 1; otherwise both bounds
        /// are divided by 10^decPlaces, so min 0, max 1500 and 2 places give 0..15 in steps of
        /// 0.01. Typed text is checked by regex, then parsed, then range-checked, and only a value
        /// passing all three reaches the slider and ve.Value.
        /// </summary>
        private static void LoadEditRangeControls(DockPanel stk, double min, double max, IValEdit ve, int decPlaces = 0)
        {




            // The initial Text is set before the TextChanged handler exists, so building the form
            // does not write ve.Value.
            var txb = new TextBox()
            {
                Text = ve.Value.ToString(),
                Height = 30,
                VerticalContentAlignment = VerticalAlignment.Center,
                Padding = new Thickness(5, 0, 5, 0)
            };



            var errTxb = new TextBlock()
            {
                Height = 20,
                HorizontalAlignment = HorizontalAlignment.Right,
                Padding = new Thickness(5, 0, 5, 0),
                Foreground = Brushes.Red,

                FontStyle = FontStyles.Italic
            };

            // The initial Value is set here, before Minimum and Maximum are assigned further down.
            var sld = new Slider
            {

                Value = Convert.ToDouble(ve.Value),
                Delay = 200,
                IsSnapToTickEnabled = true,
                
                Margin = new Thickness(0, 10, 0, 0)
            };






            // Assigned in the decPlaces branch below, before any text change can run the handler
            // that uses it.
            Regex regex = null;

            txb.TextChanged += (sender, e) =>
            {

                // The pattern is anchored only at the start, so it rejects text that does not open
                // with digits; trailing text such as "12a" passes here and fails the parse below.
                if (!regex.IsMatch(txb.Text))
                {
                    ShowError("Somente números");
                }
                else
                {
                    double value;

                    // Comma or dot is the decimal separator, whatever the culture.
                    if (!double.TryParse(txb.Text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                    {

                        ShowError("Valor inválido");


                    }
                    else
                    {
                        if (value < sld.Minimum || value > sld.Maximum)
                        {
                            ShowError($"Valor deve estar entre {sld.Minimum} e {sld.Maximum}");
                        }
                        else
                        {
                            ClearError();
                            // Setting the slider fires its ValueChanged, which rewrites the text
                            // only when the slider's string differs from it.
                            sld.Value = value;


                            // ve.Value takes the slider's value rather than the parsed number, so
                            // model and slider agree.
                            ve.Value = sld.Value;
                        }


                    }



                }
            };

            // Moving the slider writes its value, formatted in the current culture, into the text
            // box, which then runs the validation above. The equality check skips text that
            // already shows that value.
            sld.ValueChanged += (sender, e) =>
            {
                string sVal = sld.Value.ToString();
                if (!sVal.Equals(txb.Text))
                {
                    txb.Text = sVal;
                }

            };



            if (decPlaces == 0)
            {
                sld.Minimum = min;
                sld.Maximum = max;

                sld.TickFrequency = 1;

                // Whole numbers only: the pattern allows no separator.
                regex = new Regex("^[0-9]+");


                // A non-null value must be a boxed Int32; writing the text runs validation and
                // updates the slider and ve.Value. Reading parses the text with the current
                // culture.
                ve.ExchangeSourceData = value => {

                    if (value != null)
                    {
                        txb.Text = ((Int32)value).ToString();
                    }


                    // Text that is not a number reads as the slider's last valid value.
                    return double.TryParse(txb.Text, out var lido) ? lido : sld.Value;


                };


            }
            else
            {
                double pow = Math.Pow(10, decPlaces);
                sld.Minimum = min / pow;
                sld.Maximum = max / pow;

                sld.TickFrequency = 1 / pow;

                // The doubled braces come out of Format as literal braces, so 2 places give
                // ^[0-9]+([,.][0-9]{0,2})?, allowing at most two digits after a comma or dot.
                string pattern = String.Format("^[0-9]+([,.][0-9]{{0,{0}}})?", decPlaces);

                regex = new Regex(pattern);


                // Here a non-null value must be a boxed double, and the write path returns null
                // instead of reading back.
                ve.ExchangeSourceData = value => {

                    if (value != null)
                    {
                        txb.Text = ((double)value).ToString();
                        return null;
                    }


                    return double.TryParse(txb.Text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var lido) ? lido : sld.Value;


                };

            }




            // Order in the panel: text box, error line, slider.
            stk.Children.Add(txb);

            DockPanel.SetDock(txb, Dock.Top);

            stk.Children.Add(errTxb);

            DockPanel.SetDock(errTxb, Dock.Top);


            stk.Children.Add(sld);

            DockPanel.SetDock(sld, Dock.Top);











            // Shows the message under the box and gives the box a 1-unit red border.
            void ShowError(string message)
            {
                errTxb.Text = message;

                txb.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Red);
                txb.BorderThickness = new Thickness(1);
            }

            // ClearValue drops the local border settings so the style's own brush and thickness
            // apply again.
            void ClearError()
            {
                errTxb.Text = "";
                txb.ClearValue(Control.BorderBrushProperty);
                txb.ClearValue(Control.BorderThicknessProperty);
            }
        }





    }



}
