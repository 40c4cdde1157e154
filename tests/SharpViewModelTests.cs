/*
 * Exercises the view-model helpers against a plain settings object. Attribute-decorated properties
 * on Cfg and Inner are wrapped by PropertyViewModel and ViewModelEditor, and their shown text and
 * edits are checked against the object's properties. ViewModelCollection is checked to keep a
 * model list and its view models in step through add, insert, remove, move and model replacement,
 * with duplicates rejected. Further tests cover equality and change notification on the small item
 * view models, and ContentNavigator's back and forward history as seen through an INavigable stub.
 * Changes records the exact sequence of PropertyChanged names raised.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text;
using Sharp.Infra.Common;
using Sharp.Infra.View;
using Sharp.Infra.ViewModelHelpers;
using Xunit;

namespace Tests
{
    public class SharpViewModelTests
    {
        /// <summary>
        /// Several defaults disagree with their attributes: Speed 150 against a 0 to 100 range,
        /// Mode 7 against three options, and Name in lower case with a dash. This lets the tests
        /// see how each attribute shapes the shown value. Plain has no attribute and is used to
        /// make the editor throw.
        /// </summary>
        public class Cfg
        {
            /// <summary>
            /// The tests expect DisplayMember "Speed" from the "{Title}" name, which is the value
            /// Title returns.
            /// </summary>
            [Display(Name = "{Title}"), Category("Motor"), CustomRangeAttribute(0, 100)] public int Speed { get; set; } = 150;
            /// <summary>
            /// The stored 1234 with two decimal places is shown as 12,34 and edited as 12.34.
            /// </summary>
            [Display(Name = "Temp"), RangeIntAsDecimal(typeof(ushort), 0, 5000, 2)] public ushort Temp { get; set; } = 1234;
            [Display(Name = "Mode"), Options(typeof(byte), "Off", "Low", "High")] public byte Mode { get; set; } = 7;
            [Display(Name = "On"), Options(typeof(bool), "No", "Yes")] public bool On { get; set; }
            [Display(Name = "Name"), StringLcd(4, 6, LcdCharsMask.Digs | LcdCharsMask.UCase)] public string Name { get; set; } = "ab-1";
            /// <summary>
            /// The label uses a one-based number, so index 1 is shown as "Gain 2".
            /// </summary>
            [Display(Name = "Gain {0}"), CustomRangeAttribute(0, 10)] public List<int> Gains { get; set; } = new List<int> { 1, 20 };
            [Display(Name = "Inner"), Category("Sub")] public Inner In { get; set; } = new Inner();
            public int Plain { get; set; }
            public string Title() => "Speed";
        }

        public class Inner
        {
            [Display(Name = "Depth"), CustomRangeAttribute(1, 9)] public int Depth { get; set; } = 3;
            [Display(Name = "Step {0}"), CustomRangeAttribute(0, 9)] public List<int> Steps { get; set; } = new List<int> { 4, 5 };
        }

        /// <summary>
        /// Supplies a ViewModelString for each model string of the base collection.
        /// </summary>
        class Vms : ViewModelCollection<ViewModelString, List<string>, string>
        {
            public Vms(List<string> models) : base(models) { }
            protected override ViewModelString NewVm(string model) => new ViewModelString(model);
        }

        /// <summary>
        /// Holds the same value as a ViewModelString but is a derived type, so it shows that
        /// equality also depends on the runtime type.
        /// </summary>
        class SubString : ViewModelString { public SubString(string s) : base(s) { } }

        /// <summary>
        /// Receives what ContentNavigator pushes: the shown content and whether back and forward
        /// are possible.
        /// </summary>
        class Nav : INavigable
        {
            public object Content { get; set; }
            public bool PrevEnable { get; set; }
            public bool NextEnable { get; set; }
        }

        /// <summary>
        /// The handler is attached before the list is returned, so only events raised after the
        /// call are captured, in the order they are raised.
        /// </summary>
        static List<string> Changes(INotifyPropertyChanged o)
        {
            var names = new List<string>();
            o.PropertyChanged += (s, e) => names.Add(e.PropertyName);
            return names;
        }

        [Fact]
        public void PropertyViewModel_ShowsFixedValueByAttribute()
        {
            var cfg = new Cfg();
            using (new PtBr())
            {
                var vms = new[] { "Speed", "Temp", "Mode", "On", "Name" }.Select(p => new PropertyViewModel(cfg, p)).ToArray();
                // The expected string pins each fixed-up value. Speed 150 is capped to 100 and
                // Temp 1234 becomes 12,34. Mode 7 shows "High", false shows "No", and "ab-1"
                // becomes "AB1 ", upper case without the dash and padded to four characters.
                Assert.Equal("Speed=100,Temp=12,34,Mode=High,On=No,Name=AB1 ", string.Join(",", vms.Select(v => v.DisplayMember + "=" + v.Value)));
                Assert.Equal("Motor", vms[0].Category);
                cfg.Speed = 50;
                // Changing cfg directly needs RefreshValue before Value and Model show it. 50 lies
                // inside the range, so it is shown unchanged.
                vms[0].RefreshValue();
                Assert.Equal("50", vms[0].Value);
                Assert.Equal(50, vms[0].Model);
            }
            var opp = new ObjectPropertyPath(cfg, "Gains", 1);
            Assert.Equal("Gain 2", new PropertyViewModel(opp).DisplayMember);
            // Equality follows the path: the same object, property and index compare equal, and a
            // different index does not. A HierarchicalPropItemViewModel on the same path differs
            // from a PropertyViewModel.
            Assert.Equal(new PropertyViewModel(opp), new PropertyViewModel(new ObjectPropertyPath(cfg, "Gains", 1)));
            Assert.NotEqual(new PropertyViewModel(opp), new PropertyViewModel(new ObjectPropertyPath(cfg, "Gains", 0)));
            Assert.NotEqual<PropertyViewModel>(new PropertyViewModel(opp), new HierarchicalPropItemViewModel(opp));
            // The label, category and value given here replace what the attributes would give, and
            // they still hold after RefreshValue.
            var given = new HierarchicalPropItemViewModel(opp, "Label", "Cat", "v");
            given.RefreshValue();
            Assert.Equal("Label|Cat|v", $"{given.DisplayMember}|{given.Category}|{given.Value}");
        }

        [Fact]
        public void ViewModelEditor_WritesThroughEachEditToTheModel()
        {
            var cfg = new Cfg();
            var changes = new List<string>();
            // Ui builds an editor for one property path and takes its single setting. Every write
            // is reported to changes.Add, so the list records the written values in order.
            ValUiEdit Ui(string p, int i = -1) => (ValUiEdit)new ViewModelEditor(new ObjectPropertyPath(cfg, p, i), changes.Add).GetPropertiesEditSettings().Single();

            var speed = Ui("Speed");
            Assert.Equal("Motor", speed.Info.Category);
            // Edit values are converted to the property's type, so the string "42" is stored as
            // int 42.
            speed.Edit.Value = "42";
            Assert.Equal(42, cfg.Speed);
            var temp = Ui("Temp").Edit;
            Assert.Equal(12.34, temp.Value);
            // This reverses the read: 20.5 with two decimal places is stored as 2050.
            temp.Value = 20.5;
            Assert.Equal(2050, cfg.Temp);
            var mode = Ui("Mode").Edit;
            // Options are edited by index, so 1 is stored as byte 1 for Mode and as true for the
            // bool On.
            mode.Value = 1;
            Assert.Equal(1, cfg.Mode);
            Assert.Equal(1, mode.Value);
            var on = Ui("On").Edit;
            on.Value = 1;
            Assert.True(cfg.On);
            Assert.Equal(1, on.Value);
            // The character mask from StringLcd makes this edit report upper case only and reject
            // 'a'.
            var name = (StringLcdEdit)Ui("Name").Edit;
            name.Value = "HI";
            Assert.Equal("HI", cfg.Name);
            Assert.True(name.IsOnlyUpperCase());
            Assert.False(name.IsValidChar('a'));
            var gain = Ui("Gains", 1);
            Assert.Equal("Gain 2", gain.Info.Label);
            gain.Edit.Value = 7;
            Assert.Equal(new[] { 1, 7 }, cfg.Gains);
            // Each write is reported once, as the model's new value and in edit order.
            Assert.Equal("42,2050,1,True,HI,7", string.Join(",", changes));
            // Plain has no editing attribute, so building its editor throws.
            Assert.Throws<InvalidOperationException>(() => Ui("Plain"));
            // A nested object gives a GroupUiEdit. Its children cover Inner's members, with the
            // list expanded per item and numbered from 1.
            var inner = (GroupUiEdit)new ViewModelEditor(new ObjectPropertyPath(cfg, "In")).GetPropertiesEditSettings().Single();
            Assert.Equal("Sub", inner.Info.Category);
            Assert.Equal("Depth,Step 1,Step 2", string.Join(",", inner.Children.Select(c => c.Info.Label)));
            ((ValUiEdit)inner.Children[2]).Edit.Value = 6;
            // The write went through Children[2], which is "Step 2", so it landed in Steps[1].
            Assert.Equal(new[] { 4, 6 }, cfg.In.Steps);

            // A group can also be built by hand. A NullValUiEdit has a null Edit, and a group
            // built without info has a null Info.
            var group = new GroupUiEdit(new ValInfo("G"), new ItemUiEdit[] { gain, new NullValUiEdit() });
            Assert.Equal("G", group.Info.Label);
            Assert.Null(((ValUiEdit)group.Children[1]).Edit);
            Assert.Null(new GroupUiEdit(group.Children).Info);
        }

        [Fact]
        public void ViewModelCollection_KeepsBothListsInStep()
        {
            // Trace: adding "c" gives a,b,c, and adding a second "a" throws. Insert at -1 places d
            // before the last item, giving a,b,d,c. The next assert shows the model still at
            // a,b,d,c after adding "e".
            var models = new List<string>(4) { "a", "b" };
            var c = new Vms(models);
            c.Add(new ViewModelString("c"));
            Assert.Throws<ArgumentException>(() => c.Add(new ViewModelString("a")));
            c.Insert(-1, new ViewModelString("d"));
            c.Add(new ViewModelString("e"));
            Assert.Equal(new[] { "a", "b", "d", "c" }, models);
            // RemoveAt(-1) drops c, leaving a,b,d, and removing b by value leaves a,d. Removing an
            // absent value returns false, and Move(0, 1) gives d,a.
            c.RemoveAt(-1);
            Assert.True(c.Remove(new ViewModelString("b")));
            Assert.False(c.Remove(new ViewModelString("z")));
            c.Move(0, 1);
            Assert.Equal(new[] { "d", "a" }, models);
            // The view models list the same values as the model list, in the same order.
            Assert.Equal(models, c.Select(v => v.Value));
            // Assigning Model rebuilds the view models from the new list, and Clear also empties
            // the model list.
            c.Model = new List<string> { "x" };
            Assert.Equal("x", c.Single().DisplayMember);
            c.Clear();
            Assert.Empty(c.Model);
        }

        [Fact]
        public void BaseViewModel_EqualityAndViewModelString()
        {
            var a = new ViewModelString("a");
            ViewModelString none = null;
            // Equality and the hash code follow the value, and == accepts null on either side.
            Assert.True(a == new ViewModelString("a"));
            Assert.Equal(a.GetHashCode(), new ViewModelString("a").GetHashCode());
            Assert.True(a != new ViewModelString("b"));
            Assert.False(a.Equals(new SubString("a")));
            Assert.True(none == null);
            Assert.False(none == a);
            Assert.False(a == none);
            var empty = new ViewModelString(null);
            // With a null value, an instance does not equal even itself.
            Assert.False(empty.Equals(empty));
            var names = Changes(a);
            // Setting the same value twice raises one round of events, in this order: Model,
            // Value, then DisplayMember.
            a.Value = "b";
            a.Value = "b";
            Assert.Equal("b", a.DisplayMember);
            Assert.Equal(new[] { "Model", "Value", "DisplayMember" }, names);
        }

        [Fact]
        public void ItemViewModels_NotifyChanges()
        {
            var s = new SelectableItemViewModel(5, "Five", true);
            var names = Changes(s);
            // The repeated IsSelected write raises nothing. The DisplayMember write and
            // RefreshDisplay each raise DisplayMember.
            s.IsSelected = false;
            s.IsSelected = false;
            s.DisplayMember = "5";
            s.RefreshDisplay();
            Assert.Equal(new[] { "IsSelected", "DisplayMember", "DisplayMember" }, names);
            var v = new ValueItemViewModel("Speed", "10");
            names = Changes(v);
            // A value change raises only Value, and this item has no Model.
            v.Value = "11";
            Assert.Equal("Value", names.Single());
            Assert.Null(v.Model);
        }

        [Fact]
        public void ContentNavigator_GoesBackAndForthByType()
        {
            var nav = new Nav();
            var cn = new ContentNavigator();
            // Initialize binds the INavigable that receives the content and the back and forward
            // states.
            cn.Initialize(nav);
            var first = new StringBuilder("x");
            cn.Content = first;
            Assert.False(nav.PrevEnable);
            cn.Content = new List<int>();
            Assert.True(nav.PrevEnable);
            Assert.False(nav.NextEnable);
            // Going back gives a new instance of the earlier content's type, not the original
            // object.
            cn.Previus();
            Assert.IsType<StringBuilder>(cn.Content);
            Assert.NotSame(first, cn.Content);
            Assert.False(nav.PrevEnable);
            Assert.True(nav.NextEnable);
            cn.Next();
            Assert.IsType<List<int>>(nav.Content);
            Assert.False(nav.NextEnable);
            cn.Previus();
            // Content set after going back becomes the next entry, so back then forward returns
            // the object rather than the list.
            cn.Content = new object();
            cn.Previus();
            cn.Next();
            Assert.IsType<object>(nav.Content);
            cn.Content = new List<int>();
            cn.Previus();
            cn.Previus();
            cn.Content = new StringBuilder();
            cn.Previus();
            cn.Next();
            // After new content is set from an earlier point and the test steps back and forward,
            // forward ends up disabled at the newest entry.
            Assert.False(nav.NextEnable);
        }
    }
}
