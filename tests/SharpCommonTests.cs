/*
 * Tests Sharp.Infra.Common: attributes that validate, fix and display range, option and LCD text
 * values; BindableBase notifications; BindableCollection with negative indexes; and
 * Pairenumerable, which walks two sequences side by side. The nested enums, EnumMulti, Opts,
 * NotOpts and Bound are fixtures for these facts. Texts and Selected flatten option lists into
 * comma-separated strings so that one comparison covers a whole list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Sharp.Infra.Common;
using Xunit;

namespace Tests
{
    public class SharpCommonTests
    {
        /// <summary>
        /// Auto has no Display attribute, so it is listed with an empty text, as "Off,On," shows.
        /// </summary>
        public enum Mode { [Display(Name = "Off")] Off, [Display(Name = "On")] On, Auto }

        [Flags] public enum Bits { [Display(Name = "A")] A = 1, [Display(Name = "B")] B = 2 }

        /// <summary>
        /// Passes an enum type and one selection flag per member to the base constructor; used with
        /// a nullable enum below.
        /// </summary>
        class EnumMulti : MultiOptionsAttribute
        {
            public EnumMulti(Type enumType, params bool[] isSelected) : base(enumType, isSelected) { }
        }

        /// <summary>
        /// Opts is the source the member-name constructor reads; NotOpts returns an int, so reading
        /// Options through it throws ArgumentException.
        /// </summary>
        public static IEnumerable<OptionSelectableDTO> Opts() => new[] { new OptionSelectableDTO(1, "One"), new OptionSelectableDTO(2, "Two", true) };

        public static int NotOpts() => 0;

        class Bound : BindableBase
        {
            int n;
            /// <summary>
            /// SetProperty raises PropertyChanged only when the value actually changes.
            /// </summary>
            public int N { get => n; set => SetProperty(ref n, value); }
            public Holder Model = new Holder();
            /// <summary>
            /// This overload stores into Model rather than a field: Model.Name receives the value
            /// and Name is notified once.
            /// </summary>
            public string Name { get => Model.Name; set => SetProperty(Model, value); }
        }

        public class Holder { public string Name { get; set; } }

        /// <summary>
        /// The null-conditional turns a missing option into an empty entry.
        /// </summary>
        static string Texts(IEnumerable<IValueDisplayable> options) => string.Join(",", options.Select(o => o?.DisplayMember));

        static string Selected(IEnumerable<OptionSelectableDTO> options) => string.Join(",", options.Where(o => o.IsSelected).Select(o => o.Value));

        [Fact]
        public void CustomRangeAttribute_ChecksAndFixesEachOperandType()
        {
            var i = new CustomRangeAttribute(10, 20);
            Assert.True(i.IsValid(15));
            Assert.False(i.IsValid(21));
            // Fix clamps to the bounds, 5 to 10 and 25 to 20, and leaves in-range values alone.
            Assert.Equal(new object[] { 10, 20, 15 }, new[] { i.Fix(5), i.Fix(25), i.Fix(15) });
            Assert.Equal("The field N is outside its allowed range.", i.GetValidationResult(25, new ValidationContext(i) { DisplayName = "N" }).ErrorMessage);
            Assert.Equal(1.5, new CustomRangeAttribute(0.5, 1.5).Fix(2.0));
            // The type-taking constructor converts the bounds, so Maximum is a byte and fixing
            // works on bytes.
            var b = new CustomRangeAttribute(typeof(byte), 1, 200);
            Assert.Equal((byte)200, b.Maximum);
            Assert.False(b.IsValid((byte)250));
            Assert.Equal((byte)1, b.Fix((byte)0));
            Assert.Equal((ushort)1000, new CustomRangeAttribute(typeof(ushort), 0, 1000).Fix((ushort)5000));
            // A bool range of 0 to 1 gives false and true as bounds; uint is not supported and
            // throws InvalidOperationException.
            var flag = new CustomRangeAttribute(typeof(bool), 0, 1);
            Assert.Equal(new object[] { false, true }, new[] { flag.Minimum, flag.Maximum });
            Assert.True(flag.IsValid(true));
            Assert.Throws<InvalidOperationException>(() => new CustomRangeAttribute(typeof(uint), 0, 1));
        }

        [Fact]
        public void RangeIntAsDecimalAttribute_FixesAndShowsScaledValue()
        {
            // Stores a ushort with two implied decimals: 6000 clamps to 5000, and 1234 displays as
            // 12,34 under pt-BR.
            var r = new RangeIntAsDecimalAttribute(typeof(ushort), 0, 5000, 2);
            Assert.Equal((ushort)5000, r.Fix((ushort)6000));
            using (new PtBr())
                Assert.Equal("12,34", r.GetValue(1234));
        }

        [Fact]
        public void OptionsAttribute_MapsPositionsToTexts()
        {
            var o = new OptionsAttribute(typeof(byte), "Off", "Low", "High");
            // Option values are the text positions converted to the given type, so 3 is outside
            // three texts; for bool the positions 0 and 1 become false and true.
            Assert.Equal(new object[] { (byte)0, (byte)1, (byte)2 }, o.Options.Select(x => x.Value));
            Assert.Equal("Low", o.GetValue((byte)1));
            Assert.False(o.IsValid((byte)3));
            Assert.Equal(1, o.MaxSelected);
            var yes = new OptionsAttribute(typeof(bool), "No", "Yes");
            Assert.Equal(new object[] { false, true }, yes.Options.Select(x => x.Value));
            Assert.Equal("Yes", yes.GetValue(true));
        }

        [Fact]
        public void StringLcd_FixesCaseCharactersAndLength()
        {
            // With minimum 4, maximum 6, digits and upper case: "ab-1" is upper-cased, drops the
            // dash and pads to "AB1 ", and "abcdefgh" is cut to six.
            var a = new StringLcdAttribute(4, 6, LcdCharsMask.Digs | LcdCharsMask.UCase);
            Assert.Equal("AB1 ", a.Fix("ab-1"));
            Assert.Equal("ABCDEF", a.Fix("abcdefgh"));
            Assert.False(a.Validator.IsValidChar('a'));
            // Blank keeps the space; even with All, the accented letter is dropped while '~' is
            // allowed.
            Assert.Equal("hi there", new StringLcdAttribute(0, 9, LcdCharsMask.LCase | LcdCharsMask.Blank).Fix("Hi There"));
            var all = new StringLcdAttribute(0, 9, LcdCharsMask.All);
            Assert.Equal("Ol! Ab", all.Fix("Olá! Ab"));
            Assert.True(all.Validator.IsValidChar('~'));
        }

        [Fact]
        public void EnumOptionsAttribute_ListsDisplaysAndFlags()
        {
            var e = new EnumOptionsAttribute(typeof(Mode));
            Assert.Equal("Off,On,", Texts(e.Options));
            // Options is built once and the same instance comes back on every read.
            Assert.Same(e.Options, e.Options);
            Assert.Equal("On", e.GetValue(Mode.On));
            Assert.False(e.IsFlagged());
            // Bits is a flags enum, so it reports flagged; the second argument becomes
            // MaxSelected.
            var f = new EnumOptionsAttribute(typeof(Bits), 2);
            Assert.True(f.IsFlagged());
            Assert.Equal(2, f.MaxSelected);
        }

        [Fact]
        public void MultiOptionsAttribute_BuildsOptionsFromEachConstructor()
        {
            // With -1, MaxSelected becomes the option count, 2; an unknown value such as 3 throws
            // ArgumentException.
            var m = new MultiOptionsAttribute(typeof(SharpCommonTests), nameof(Opts), -1);
            Assert.Equal(2, m.MaxSelected);
            Assert.Same(m.Options, m.Options);
            Assert.Equal("Two", m.GetValue(2));
            Assert.Throws<ArgumentException>(() => m.GetValue(3));
            Assert.Throws<ArgumentException>(() => new MultiOptionsAttribute(typeof(SharpCommonTests), nameof(NotOpts)).Options);

            // With plain texts the values are positions, so selecting "b" gives "1"; a selection
            // array of a different length throws once Options is read.
            var s = new MultiOptionsAttribute(new[] { "a", "b", "c" }, new[] { false, true, false });
            Assert.Equal("a,b,c", Texts(s.Options));
            Assert.Equal("1", Selected(s.Options));
            Assert.Throws<ArgumentException>(() => new MultiOptionsAttribute(new[] { "a" }, new[] { true, true }).Options);
            Assert.Throws<ArgumentException>(() => new MultiOptionsAttribute(new[] { "a", "b", "c" }, new[] { true, false }).Options);

            // A nullable enum type is accepted; the selected value is the enum member itself, so
            // Selected shows "On".
            var en = new EnumMulti(typeof(Mode?), false, true, false);
            Assert.Equal("Off,On,", Texts(en.Options));
            Assert.Equal("On", Selected(en.Options));
            Assert.Throws<ArgumentException>(() => new EnumMulti(typeof(Mode), true).Options);

            // Without a selection array none is selected; two flags for one option throw.
            var v = new MultiOptionsAttribute(new List<IValueDisplayable> { new OptionDTO(5, "Five"), new OptionDTO(6, "Six") });
            Assert.Equal("Five,Six", Texts(v.Options));
            Assert.Equal("Six", v.GetValue(6));
            Assert.Equal("", Selected(v.Options));
            Assert.Throws<ArgumentException>(() => new MultiOptionsAttribute(new List<IValueDisplayable> { new OptionDTO(5, "Five") }, new[] { true, true }).Options);
        }

        [Fact]
        public void BindableBase_NotifiesOnlyRealChanges()
        {
            var b = new Bound();
            var names = new List<string>();
            b.PropertyChanged += (s, e) => names.Add(e.PropertyName);
            b.N = 1;
            b.N = 1;
            b.Name = "x";
            b.Name = "x";
            Assert.Equal("x", b.Model.Name);
            Assert.Equal(new[] { "N", "Name" }, names);
        }

        [Fact]
        public void BindableCollection_NegativeIndexesAndUpdate()
        {
            var c = new BindableCollection<int>(new List<int> { 1, 2, 3 });
            // Negative indexes count from the end. From { 1, 2, 3 }: Insert(-1, 9) gives 1, 2, 9,
            // 3; RemoveAt(-4) removes the 1; [-2] = 8 replaces the 9; AddRange appends 4 and 5.
            Assert.Equal(3, c[-1]);
            c.Insert(-1, 9);
            c.RemoveAt(-4);
            c[-2] = 8;
            c.AddRange(new[] { 4, 5 });
            Assert.Equal(new[] { 2, 8, 3, 4, 5 }, c);
            // Update leaves 3, 5, 7, with the repeated 7 kept only once; the next Update replaces
            // everything with { 1 }.
            c.Update(new[] { 5, 3, 7, 7 }.Where(x => x > 0));
            Assert.Equal(new[] { 3, 5, 7 }, c);
            c.Update(new[] { 1 });
            Assert.Equal(new[] { 1 }, c);
        }

        [Fact]
        public void Pairenumerable_WalksBothSequences()
        {
            IEnumerable p = new Pairenumerable(new[] { "a", "b", "c" }, new List<string> { "x" });
            // By default the walk runs to the longer sequence and a missing second item shows as
            // empty, as in "1b" and "2c".
            Assert.Equal("0ax,1b,2c", string.Join(",", p.Cast<Pair>().Select(q => $"{q.Index}{q.First}{q.Second}")));
            var en = p.GetEnumerator();
            while (en.MoveNext()) { }
            // Reset starts the walk over from the first pair.
            en.Reset();
            en.MoveNext();
            Assert.Equal("a", ((Pair)en.Current).First);
            // With false the walk stops at the shorter sequence, giving one pair.
            Assert.Single(new Pairenumerable(new[] { "a", "b" }, new[] { "x" }, false).Cast<Pair>());

            var g = new Pairenumerable<int, string>(new[] { 1 }, new[] { "x", "y" });
            // In the generic form a missing first item is default(int), so the second pair reads
            // "10y".
            Assert.Equal("01x,10y", string.Join(",", g.Select(q => $"{q.Index}{q.First}{q.Second}")));
            Assert.Single(new Pairenumerable<int, string>(new[] { 1 }, new[] { "x", "y" }, false));
        }
    }
}
