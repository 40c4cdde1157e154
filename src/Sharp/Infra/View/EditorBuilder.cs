/*
 * Fills a WPF DockPanel with editor controls for an object's properties, each reached through an
 * ObjectPropertyPath whose attributes choose the control. A constructor clears the panel.
 * CreateEditor then adds a caption when a Display attribute is present and one control for each
 * recognised attribute, all docked top in order. Option lists become radio buttons, a combo box,
 * check boxes or a dual list. Numeric ranges become a text box paired with a slider, and LCD
 * strings become a validated text box. The radio, combo, check box and text box editors write
 * edits straight back to the path's Value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Sharp.Infra.Common;
using Sharp.Infra.Services;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows.Media;

namespace Sharp.Infra.View {
	public class EditorBuilder {
		#region Variáveis de instância
		protected DockPanel _currDock;
		protected int _groupcounter;
		#endregion
		/// <summary>
		/// With no names, yields one path per public property. With names, both enumerators advance
		/// together and the names are used, so the shorter sequence caps the count: 3 properties
		/// and 5 names yield paths for the first 3 names.
		/// </summary>
		protected IEnumerable<ObjectPropertyPath> GetOpp(object objToEdit, IEnumerable<string> props = null) {
			var pEnum = objToEdit.GetType().GetProperties().GetEnumerator();
			if (props == null) {
				while (pEnum.MoveNext()) {
					yield return new ObjectPropertyPath(objToEdit, (pEnum.Current as PropertyInfo).Name);
				}
			}
			else {
				var pExtEnum = props.GetEnumerator();
				while (pEnum.MoveNext() & pExtEnum.MoveNext()) {
					yield return new ObjectPropertyPath(objToEdit, pExtEnum.Current);
				}
			}
		}
		#region Construtores
		/// <summary>
		/// LastChildFill is off so the last editor keeps its own size instead of stretching over
		/// the remaining space.
		/// </summary>
		public EditorBuilder(object objToEdit, DockPanel dock, IEnumerable<string> props = null) {
			_currDock = dock;
			_currDock.Children.Clear();
			_currDock.LastChildFill = false;
			foreach (var c in GetOpp(objToEdit, props)) {
				CreateEditor(c);
			}
		}
		public EditorBuilder(ObjectPropertyPath objToEdit, DockPanel dock) {
			_currDock = dock;
			_currDock.Children.Clear();
			_currDock.LastChildFill = false;
			CreateEditor(objToEdit);
		}
		#endregion
		#region Struturas de seleção dos controles
		/// <summary>
		/// Attribute types must match exactly, so subclasses are ignored. A property with several
		/// matching attributes gets several controls under one caption.
		/// </summary>
		private void CreateEditor(ObjectPropertyPath model) {
			Addlabel(model);
			foreach (var a in model.Attributes) {
				if (a.GetType() == typeof(CustomRangeAttribute)) {
					ConfigCustomRangeEditor(model, a as CustomRangeAttribute);
				}
				else if (a.GetType() == typeof(RangeIntAsDecimalAttribute)) {
					ConfigRangeIntAsDecimalEditor(model, a as RangeIntAsDecimalAttribute);
				}
				else if (a.GetType() == typeof(OptionsAttribute)) {
					ConfigOptionsEditor(model, a as OptionsAttribute);
				}
				else if (a.GetType() == typeof(StringLcdAttribute)) {
					var sa = a as StringLcdAttribute;
					ConfigTextbox(_currDock, model, sa.Validator);
				}
				else if (a.GetType() == typeof(MultiOptionsAttribute)) {
					var mo = a as MultiOptionsAttribute;
					ConfigOptionsEditor(model, mo);
				}
			}
		}
		protected void ConfigOptionsEditor(ObjectPropertyPath model, IOptionsAttribute opt) {
			int selector = 0;

            // selector packs two choices: 2 for multiple selection and 1 for more than three
            // options. Example: MaxSelected 2 with 5 options gives 3, the dual list, and single
            // selection with 3 options gives 0, radio buttons.
            if (opt.MaxSelected > 1) {
				selector += 2;
			}
			if (Services.Services.Enumerable.Count(opt.Options) > 3) {
				selector++;
			}
			switch (selector) {
				case 0:
					EditorBuilder.ConfigRadioButton(_currDock, model, opt);
					break;
				case 1:
					ConfigCombobox(model, opt);
					break;
				case 2:
					EditorBuilder.ConfigCheckBoxes(_currDock, model, opt);
					break;
				case 3:
					// Needs opt to be a MultiOptionsAttribute and the value to be an IList.
					var listEditor = new MultiSelectDualList((opt as MultiOptionsAttribute).Options, model.Value as IList);
					_currDock.Children.Add(listEditor);
					DockPanel.SetDock(listEditor, Dock.Top);
					break;
			}
        }
		/// <summary>
		/// Every check box is bound two-way to the same Value and is told apart only by its
		/// converter parameter. The converter is fixed from the value's type when the boxes are
		/// built.
		/// </summary>
		public static void ConfigCheckBoxes(DockPanel dock, ObjectPropertyPath model, IOptionsAttribute opt) {
			foreach (var option in opt.Options) {
				var chk = new CheckBox();
				Binding bind = new Binding {
					Mode = BindingMode.TwoWay,
					Source = model,
					Path = new PropertyPath("Value"),
					UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
				}
				;
				chk.Content = option.DisplayMember;
				bind.ConverterParameter = option.Value;
				if (model.Value is IList) {
					bind.Converter = new BoolToListConverter();
				}
				else {
					bind.Converter = new EnumFlagConverter();
				}
				chk.SetBinding(CheckBox.IsCheckedProperty, bind);
				dock.Children.Add(chk);
				DockPanel.SetDock(chk, Dock.Top);
			}
        }
		public static void ConfigRadioButton(DockPanel dock, ObjectPropertyPath model, IOptionsAttribute opt) {
			var mgn = new Thickness(5, 10, 5, 10);
			foreach (var option in opt.Options) {
				// GroupName comes from the path's hash code, so a property's radio buttons exclude
				// only one another.
				var radio = new RadioButton() { Content = option.DisplayMember, GroupName = model.GetHashCode().ToString(), Margin = mgn };
				radio.Tag = option;
				radio.Checked += (sender, e) => {
					model.Value = ((sender as RadioButton).Tag as OptionDTO).Value;
				}
				;
				// This is set after the handler is attached, so the initially matching button
				// raises Checked and writes its own value back to Value.
				radio.IsChecked = ((radio.Tag as OptionDTO).Value.Equals(model.Value));
				dock.Children.Add(radio);
				DockPanel.SetDock(radio, Dock.Top);
			}

		}
		public static void ConfigCombobox(ComboBox cbo, ObjectPropertyPath opp, IEnumerable<IValueDisplayable> opts) {
			cbo.ItemsSource = opts;
			cbo.Height = 30;
			cbo.DisplayMemberPath = "DisplayMember";
			// SelectedIndex is set before the handler below is attached, so showing the current
			// value writes nothing back.
			cbo.SelectedIndex = Services.Services.Enumerable.Find(opts, opp.Value, (x, y) => (y as OptionDTO).Value.Equals(x));
			cbo.SelectionChanged += (sender, e) => {
				opp.Value = (cbo.SelectedValue as OptionDTO).Value;
			}
			;
		}
		protected void ConfigCombobox(ObjectPropertyPath opp, IOptionsAttribute opt) {
			var cbo = new ComboBox();
			ConfigCombobox(cbo, opp, opt.Options);
			_currDock.Children.Add(cbo);
			DockPanel.SetDock(cbo, Dock.Top);
		}
		#region Métodos de configuração dos controle:
		protected void ConfigRangeIntAsDecimalEditor(ObjectPropertyPath model, RangeIntAsDecimalAttribute r) {
			// Only byte and ushort operands are handled, and any other type throws. DecPlaces lets
			// an integer property be edited as a decimal number.
			switch (Type.GetTypeCode(r.OperandType)) {
				case TypeCode.Byte:
					ConfigTextbox<byte>(_currDock, (byte)r.Minimum, (byte)r.Maximum, model, r.DecPlaces);
					break;
				case TypeCode.UInt16:
					ConfigTextbox<ushort>(_currDock, (ushort)r.Minimum, (ushort)r.Maximum, model, r.DecPlaces);
					break;
				default:
					throw new Exception("Tipo não definido");
			}
		}
		protected void ConfigCustomRangeEditor(ObjectPropertyPath model, CustomRangeAttribute r) {
			switch (Type.GetTypeCode(r.OperandType)) {
				case TypeCode.Byte:
					ConfigTextbox<byte>(_currDock, (byte)r.Minimum, (byte)r.Maximum, model);
					break;
				case TypeCode.UInt16:
					ConfigTextbox<ushort>(_currDock, (ushort)r.Minimum, (ushort)r.Maximum, model);
					break;
				default:
					throw new Exception("Tipo não definido");
			}
		}
		#endregion
		#region Derivados

		/// <summary>
		/// Returns false and adds nothing when no label is found. Every caption after the panel's
		/// first child gets a top margin. FindResource throws if the application lacks a
		/// CaptionBrush resource.
		/// </summary>
		protected bool Addlabel(ObjectPropertyPath opp) {
			var item = GetItemInfo(opp);
			if (item == null)
				return false;
			var lbl = new TextBlock(){Text = item.Label, Foreground = Application.Current.FindResource("CaptionBrush") as Brush, TextWrapping = TextWrapping.Wrap};
			if (_currDock.Children.Count > 0)
				lbl.Margin = new Thickness(0, 10, 0, 0);
			_currDock.Children.Add(lbl);
			DockPanel.SetDock(lbl, Dock.Top);
			return true;
		}

		private ValInfo GetItemInfo(ObjectPropertyPath model) {
			string label = null;
			string description = null;
			string category = null;

			foreach (var a in model.Attributes) {
				if (a.GetType() == typeof(CategoryAttribute)) {
					category = (a as CategoryAttribute).Category;
				}
				else if (a is System.ComponentModel.DataAnnotations.DisplayAttribute) {
					label = (a as System.ComponentModel.DataAnnotations.DisplayAttribute).Name;
					// For items of a collection the display name is a format string: "Item {0}"
					// with Index 0 becomes "Item 1".
					if (model.ObjValue is IEnumerable) {
						label = string.Format(label, model.Index + 1);
					}
				}
			}
			if (label == null) {
				return null;
			}

			return new ValInfo(label, description, category);
		}

		private void ConfigTextbox(DockPanel dock, ObjectPropertyPath opp, StringLcdValidator sv) {
			var txb = new TextBox();
			ConfigTextbox(txb, opp, sv);
			dock.Children.Add(txb);
			DockPanel.SetDock(txb, Dock.Top);
		}

		public static void ConfigTextbox(TextBox txb, ObjectPropertyPath opp, StringLcdValidator sv) {
			txb.Text = opp.Value.ToString();
			txb.Height = 30;
			txb.Padding = new Thickness(5, 0, 5, 0);
			txb.VerticalContentAlignment = VerticalAlignment.Center;
            // Casing is forced only when the mask allows exactly one of the two cases. With both
            // or neither, typed text keeps its case.
            if (!sv.LcdCharMask.HasFlag(LcdCharsMask.LCase) && sv.LcdCharMask.HasFlag(LcdCharsMask.UCase)) {
				txb.CharacterCasing = CharacterCasing.Upper;
			}
			if (sv.LcdCharMask.HasFlag(LcdCharsMask.LCase) && !sv.LcdCharMask.HasFlag(LcdCharsMask.UCase)) {
				txb.CharacterCasing = CharacterCasing.Lower;
			}
			txb.PreviewTextInput += (sender, e) => {
				e.Handled = !sv.IsValidChar(e.Text[0]);
				// In upper-casing mode letters are let through even when the validator refuses
				// them, since the character seen here may still be lower case.
				if (char.IsLetter(e.Text[0]) && (sender as TextBox).CharacterCasing == CharacterCasing.Upper) {
					e.Handled = false;
				}
			}
			;
			// Setting Text inside the handler raises TextChanged again, and the flag makes those
			// nested calls return at once.
			bool isChanging = false;
			txb.TextChanged += (sender, e) => {
				if (!isChanging) {
					isChanging = true;
					var pos = txb.CaretIndex;
                    if (txb.Text.Length > sv.Maxlengh) {
                        txb.Text = txb.Text.Substring(0, sv.Maxlengh);
                    }
                    if (txb.Text.Length < sv.Minlengh) {
                        // While typing, Fix runs only on text that is too short. LostFocus runs it
                        // again on whatever text remains.
                        txb.Text = sv.Fix(txb.Text);
                    }
                    txb.CaretIndex = pos;
					opp.Value = txb.Text;
					isChanging = false;
				}
			}
			;
            txb.LostFocus += (sender, e) => {
				txb.Text = sv.Fix(txb.Text);
			}
			;
		}

		public static void ConfigTextbox<T>(DockPanel stk, T min, T max, ObjectPropertyPath opp, int decPlaces = 0) where T: IComparable {
			var txb = new TextBox() { Height = 30, VerticalContentAlignment = VerticalAlignment.Center,Padding = new Thickness(5, 0, 5, 0) };
			var errTxb = new TextBlock() { Height = 20, HorizontalAlignment = HorizontalAlignment.Right, Padding = new Thickness(5, 0, 5, 0), Foreground = Brushes.Red, FontStyle = FontStyles.Italic };
			var sld = new Slider() { Delay = 200, IsSnapToTickEnabled = true, Margin = new Thickness(0, 10, 0, 0) };
			Regex regex = null;
			// epsilon is one step of the last decimal place: 1 for 0 places, 0.1 for 1 and 0.01
			// for 2. The slider shows the stored integer times epsilon.
			var epsilon = 1 / Math.Pow(10, decPlaces);

			txb.TextChanged += OnTextChanged;
			sld.Minimum = (double)Services.Services.Converter.ByTypeCode(min, TypeCode.Double);
			sld.Maximum = (double)Services.Services.Converter.ByTypeCode(max, TypeCode.Double);
			if (decPlaces == 0) {
				sld.TickFrequency = 1;
				regex = new Regex(@"^[0-9]+");
			}
			else {
				// Doubled braces survive string.Format, so 2 places gives
				// ^[0-9]+([,.][0-9]{0,2})?. The pattern is anchored only at the start, so trailing
				// characters pass it and are caught by the parse.
				string regExStr = string.Format(@"^[0-9]+([,.][0-9]{{0,{0}}})?", decPlaces);
				regex = new Regex(regExStr);
				// Example: a byte range of 0 to 250 with 1 place gives a slider from 0 to 25 in
				// 0.1 steps, and a stored 123 shows as 12.3.
				sld.Minimum *= epsilon;
				sld.Maximum *= epsilon;
				sld.TickFrequency = epsilon;
			}
            sld.ValueChanged += OnSliderValueChanged;
			// This fires OnSliderValueChanged, which sets the text and runs OnTextChanged, so the
			// regex must already exist at this point.
			sld.Value = (double)Services.Services.Converter.ByTypeCode(opp.Value, TypeCode.Double) * epsilon;
			txb.Text = sld.Value.ToString();
			void ShowError(string message) {
				errTxb.Text = message;
				txb.BorderBrush = new SolidColorBrush(Colors.Red);
				txb.BorderThickness = new Thickness(1);
			}
			void ClearError() {
				errTxb.Text = "";
				txb.ClearValue(Control.BorderBrushProperty);
				txb.ClearValue(Control.BorderThicknessProperty);
			}
			void OnTextChanged(object sender, TextChangedEventArgs e) {
				if (!regex.IsMatch(txb.Text)) {
					ShowError("Somente números");
					return;
				}

				// Comma or dot is the decimal separator, whatever the culture.
				if (!double.TryParse(txb.Text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out double value)) {
					ShowError("Valor inválido");
					return;
				}

                if (value < sld.Minimum || value > sld.Maximum) {
					ShowError(string.Format("Valor deve estar entre {0} e {1}", sld.Minimum, sld.Maximum));
					return;
				}

				ClearError();
                // Setting the slider snaps it to a tick, and through OnSliderValueChanged that
                // rewrites the text. Skipping values within half a step, such as 12.34 against
                // 12.3, leaves typed text alone.
                if (Math.Abs(sld.Value - value) > epsilon / 2) {
					sld.Value = value;
				}

				// Scales back to the stored integer: 12.3 with 1 place becomes 123 before
				// conversion to T.
				value /= epsilon;

				opp.Value = Services.Services.Converter.ByTypeCode<T>(value);
			}
            void OnSliderValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) {
				var text = sld.Value.ToString();
				// The comparison avoids re-raising TextChanged when the text already matches. The
				// text uses the current culture's separator, which OnTextChanged accepts whether
				// it is a comma or a dot.
				if (!text.Equals(txb.Text)) {
					txb.Text = text;
				}
			}
			stk.Children.Add(txb);
			DockPanel.SetDock(txb, Dock.Top);
			stk.Children.Add(errTxb);
			DockPanel.SetDock(errTxb, Dock.Top);
			stk.Children.Add(sld);
			DockPanel.SetDock(sld, Dock.Top);
		}
		#endregion
		#endregion
	}
}
