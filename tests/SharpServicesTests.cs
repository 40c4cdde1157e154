/*
 * Tests the static helpers in Sharp.Infra.Services.Services: conversion by TypeCode, lookup and
 * counting over untyped sequences, integers scaled by a decimal count, enum display lists,
 * view-model items and property paths built from a configuration object, and the Loggger file
 * logger. The configuration object is SharpViewModelTests.Cfg, so the expected names and values
 * follow that class's properties. Culture-dependent formatting runs inside PtBr.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using Sharp.Infra.Common;
using Sharp.Infra.Services;
using Sharp.Infra.ViewModelHelpers;
using Xunit;
using Svc = Sharp.Infra.Services.Services;

namespace Tests
{
    public class SharpServicesTests
    {
        /// <summary>
        /// Hidden has an empty Display name and Auto none, so only Low and High are listed.
        /// </summary>
        public enum Level { [Display(Name = "Low")] Low, [Display(Name = "")] Hidden, [Display(Name = "High")] High, Auto }

        public class Holder { public object P { get; set; } }

        [Fact]
        public void Converter_ByTypeCode()
        {
            // 300 does not fit a byte and overflows; String is not among the supported target
            // codes and throws KeyNotFoundException.
            Assert.Equal((ushort)12, Svc.Converter.ByTypeCode<ushort>("12"));
            Assert.Equal(true, Svc.Converter.ByTypeCode(1, TypeCode.Boolean));
            Assert.Throws<OverflowException>(() => Svc.Converter.ByTypeCode<byte>(300));
            Assert.Throws<KeyNotFoundException>(() => Svc.Converter.ByTypeCode("x", TypeCode.String));
        }

        [Fact]
        public void Enumerable_FindAndCount()
        {
            object a = new object(), b = new object();
            var list = new[] { a, b };
            // An int argument returns the element at that index or null when out of range; an
            // object returns its index or -1.
            Assert.Same(b, Svc.Enumerable.Find(list, 1));
            Assert.Null(Svc.Enumerable.Find(list, 2));
            Assert.Equal(1, Svc.Enumerable.Find(list, b));
            Assert.Equal(-1, Svc.Enumerable.Find(list, new object()));
            // With a property name, Holder.P is compared with each element instead of the Holder
            // itself.
            Assert.Equal(1, Svc.Enumerable.Find(list, new Holder { P = b }, "P"));
            Assert.Equal(2, Svc.Enumerable.Find(new[] { 1, 2, 3 }, 3, (x, y) => x.Equals(y)));
            Assert.Equal(-1, Svc.Enumerable.Find(new[] { 1 }, 3, (x, y) => x.Equals(y)));
            // A boxed 2 matches the element 2 by value, not by reference.
            Assert.Equal(1, Svc.Enumerable.Find(new[] { 1, 2 }, (object)2));
            Assert.Equal(1, Svc.Enumerable.Find(new[] { 1, 2 }, new Holder { P = 2 }, "P"));
            Assert.Equal(2, Svc.Enumerable.Count(list));
            // Count works on lazy sequences as well as arrays.
            Assert.Equal(4, Svc.Enumerable.Count(System.Linq.Enumerable.Range(0, 4).Select(x => x)));
        }

        [Fact]
        public void IntAsDecimal_ScalesAndFormats()
        {
            // 1234 with two decimals is 12.34, 12 becomes 1200, and 0.125 becomes 12; under pt-BR
            // text uses a comma.
            Assert.Equal(12.34, Svc.IntAsDecimal.ToDouble(1234, 2));
            Assert.Equal(1200, Svc.IntAsDecimal.FromInt(12, 2));
            Assert.Equal(12, Svc.IntAsDecimal.FromDouble(0.125, 2));
            using (new PtBr())
            {
                Assert.Equal("12,34", Svc.IntAsDecimal.ToString(1234, 2));
                Assert.Equal(1234, Svc.IntAsDecimal.FromString("12,34", 2));
            }
        }

        [Fact]
        public void GetEnumDisplayAttribute_SkipsMembersWithoutName()
        {
            var r = Svc.GetEnumDisplayAttribute(Level.Auto);
            Assert.Equal(new Enum[] { Level.Low, Level.High }, r.Item1);
            Assert.Equal(new[] { "Low", "High" }, r.Item2);
        }

        [Fact]
        public void CreateItemVmArrayByProperties_FlattensNamedItems()
        {
            var cfg = new SharpViewModelTests.Cfg();
            using (new PtBr())
            {
                // Gains is flattened into numbered "Gain n" items, and Inner becomes an item with
                // an empty value whose nested Depth item follows it, one level down, in category
                // Sub.
                var items = Svc.CreateItemVmArrayByProperties(cfg);
                Assert.Equal("Speed=100,Temp=12,34,Mode=High,On=No,Name=AB1 ,Gain 1=1,Gain 2=10,Inner=,Depth=3,Step 1=4,Step 2=5",
                    string.Join(",", items.Select(i => i.DisplayMember + "=" + i.Value)));
                var inner = (HierarchicalPropItemViewModel)items[7];
                var depth = (HierarchicalPropItemViewModel)items[8];
                Assert.Equal("Sub", depth.Category);
                Assert.Equal(1, depth.Level);
                Assert.Same(inner, depth.Parent);
                Assert.IsNotType<HierarchicalPropItemViewModel>(items[0]);
                // With names, only those properties come back, in the order the names are given.
                Assert.Equal("Mode,Speed", string.Join(",", Svc.CreateItemVmArrayByProperties(cfg, new[] { "Mode", "Speed" }).Select(i => i.DisplayMember)));
                cfg.Gains = null;
                // A null collection produces no items for it.
                Assert.DoesNotContain(Svc.CreateItemVmArrayByProperties(cfg), i => i.DisplayMember.StartsWith("Gain"));
            }
        }

        [Fact]
        public void CreateCollectionOpp_ReachesPropertiesAndElements()
        {
            var cfg = new SharpViewModelTests.Cfg();
            var opps = Svc.CreateCollectionOpp(cfg);
            // The first path points to Speed, and every path refers to cfg itself.
            Assert.Equal(new ObjectPropertyPath(cfg, "Speed"), opps[0]);
            Assert.All(opps, p => Assert.Same(cfg, p.Obj));
            var gains = opps.Where(p => p.Info.Item1.Name == "Gains").ToList();
            Assert.Equal(new object[] { 1, 20 }, gains.Select(p => p.Value));
            var changed = new List<string>();
            gains[1].PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            // Setting a Gains element path writes into cfg.Gains and raises PropertyChanged for
            // Value.
            gains[1].Value = 30;
            Assert.Equal(new[] { "Value" }, changed);
            Assert.Equal(30, cfg.Gains[1]);
            // A name list keeps only the named properties; a null Gains gives no element paths.
            Assert.Single(Svc.CreateCollectionOpp(cfg, null, new[] { "Plain" }));
            cfg.Gains = null;
            Assert.DoesNotContain(Svc.CreateCollectionOpp(cfg), p => p.Info.Item1.Name == "Gains");
            IPropertyMap map = new PropertyItem("Speed", 4, 2);
            Assert.Equal(1, map.Count);
        }

        [Fact]
        public void Loggger_WritesQueuedEventsToFile()
        {
            var dir = Path.Combine(Path.GetTempPath(), "sharplog" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var file = dir + "\\log.txt";
            // A log file over a million bytes is deleted when the logger is created.
            File.WriteAllBytes(file, new byte[1000001]);
            var log = new Loggger(dir);
            Assert.False(File.Exists(file));
            // ArmazenaEvento only queues the event and writes nothing; while Enable is false, "c"
            // is not logged.
            log.ArmazenaEvento("a");
            Assert.False(File.Exists(file));
            log.RegistraEvento("b");
            log.Enable = false;
            log.RegistraEvento("c");
            log.Enable = true;
            log.RegistraEvento();
            // Each line ends with ": " followed by the text and a space.
            var lines = File.ReadAllLines(file);
            Assert.Equal(2, lines.Length);
            Assert.EndsWith(": a ", lines[0]);
            Assert.EndsWith(": b ", lines[1]);
            log.DeletaLog();
            Assert.False(File.Exists(file));
            // A directory in the log file's place makes the write fail; the call must still return
            // within five seconds without throwing.
            Directory.CreateDirectory(file);
            Assert.True(System.Threading.Tasks.Task.Run(() => log.RegistraEvento("d")).Wait(5000));
            Directory.Delete(file);
            // Once the path is free, the queued "d" is written as the only line.
            log.RegistraEvento();
            Assert.EndsWith(": d ", Assert.Single(File.ReadAllLines(file)));
            log.DeletaLog();
            Directory.Delete(dir);
        }
    }
}
