/*
 * Runs xUnit facts against the infrastructure types: a list that can be searched, sorted and
 * edited, change notification, fortnight and week periods, and enum-to-item conversion. Lista
 * builds a fresh four-item list for each test. Nomes joins items through Item.ToString, so one
 * assertion can check a whole ordering. Each list test calls methods one after another on the same
 * instance, so each assertion depends on the filtered or sorted state left by the calls before it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Infra.Type;
using Xunit;

namespace Tests
{
    public class TypeTests
    {
        public class Item : MyBindable
        {
            string nome;
            /// <summary>
            /// The setter raises a notification named "Nome", which the last list test checks for.
            /// </summary>
            public string Nome { get => nome; set { nome = value; NotifyPropertyChanged("Nome"); } }
            public int N { get; set; }
            public Item(string nome, int n) { this.nome = nome; N = n; }
            public override string ToString() => nome;
        }

        /// <summary>
        /// Azul has a Description and the value 3, so Verde gets 4. This lets the test cover both
        /// the attribute text and the fallback to the name.
        /// </summary>
        public enum Cor { [Description("Azul claro")] Azul = 3, Verde }

        static ExtendedBindingList<Item> Lista() => new ExtendedBindingList<Item>(new List<Item>
            { new Item("Ana", 1), new Item("Bruno", 2), new Item("Abel", 3), new Item("Carla", 12) });

        static string Nomes(IEnumerable<Item> itens) => string.Join(",", itens);

        [Fact]
        public void ExtendedBindingList_Search()
        {
            var lista = Lista();
            // The results show the term is trimmed and matched regardless of case. Bruno is
            // dropped because it has no "a".
            lista.Search(" a ");
            Assert.Equal("Ana,Abel,Carla", Nomes(lista));
            lista.Search("AB");
            Assert.Equal("Abel", Nomes(lista));
            // "2" matches Bruno (N=2) and Carla (N=12), so numeric properties are matched as text.
            lista.Search("2");
            Assert.Equal("Bruno,Carla", Nomes(lista));
            lista.Search("Nome", "2");
            Assert.Empty(lista);
            // Bruno and Carla come back after the empty result, so each Search filters the full
            // source, not the previous result.
            lista.Search("2");
            Assert.Equal("Bruno,Carla", Nomes(lista));
            // Abel (N=3) is kept although it doesn't contain "1", so the integer argument changes
            // the result beyond the text match.
            lista.Search(new[] { "N" }, "1", 2);
            Assert.Equal("Ana,Abel,Carla", Nomes(lista));
            lista.Search("");
            Assert.Equal("Ana,Bruno,Abel,Carla", Nomes(lista));
            lista.Search("bruno", 2);
            Assert.Equal("Bruno,Abel,Carla", Nomes(lista));
            lista.Search("ab");
            // Nothing is asserted here. The call only has to run on the filtered list without
            // throwing.
            lista.Find("a", -1);
            lista.Search("an");
            Assert.Equal("Ana", Nomes(lista));
        }

        [Fact]
        public void ExtendedBindingList_Sort()
        {
            var lista = Lista();
            lista.Sort("Nome");
            Assert.Equal("Abel,Ana,Bruno,Carla", Nomes(lista));
            // Sorting the same property again flips the direction to Descending.
            lista.Sort("Nome");
            Assert.Equal(ListSortDirection.Descending, lista.SortDirection);
            Assert.Equal("Carla,Bruno,Ana,Abel", Nomes(lista));
            lista.Sort("N", ListSortDirection.Descending);
            Assert.Equal("Carla,Abel,Bruno,Ana", Nomes(lista));
            // Compared with the previous order Carla,Abel,Bruno,Ana, only the first two items
            // swap.
            lista.Sort("Nome", 2);
            Assert.Equal("Abel,Carla,Bruno,Ana", Nomes(lista));
            lista.RestoreOriginalSource();
            Assert.Equal("Ana,Bruno,Abel,Carla", Nomes(lista));
        }

        [Fact]
        public void ExtendedBindingList_FindReplaceAddRemove()
        {
            var lista = Lista();
            Assert.Equal(1, lista.Find("bru", -1));
            // Abel at index 2 contains "a", yet 3 is returned, so the search starts after the
            // given index. A start of -1 scans from the beginning.
            Assert.Equal(3, lista.Find("a", 2));
            Assert.Equal(-1, lista.Find("zzz", -1));

            var dora = new Item("Dora", 4);
            lista.Replace(new List<Item> { dora, new Item("Eva", 5) });
            lista.AddItem(new Item("Fabio", 6));
            lista.InsertNewItem(0, new Item("Gil", 7));
            // The list is now Gil,Eva,Fabio. Search("a") leaves Eva,Fabio, and removing the first
            // of those deletes Eva from the source as well.
            lista.RemoveItem(dora);
            lista.Search("a");
            lista.RemoveItens(lista.Take(1).ToList());
            lista.RestoreOriginalSource();
            Assert.Equal("Gil,Fabio", Nomes(lista));
            // After ClearAll, restoring brings nothing back.
            lista.ClearAll();
            lista.RestoreOriginalSource();
            Assert.Empty(lista);

            var nomes = new List<string>();
            dora.PropertyChanged += (s, e) => nomes.Add(e.PropertyName);
            dora.Nome = "Doris";
            Assert.Equal(new[] { "Nome" }, nomes);
        }

        [Fact]
        public void Quinzena_TextoDatasIncrementaENotificacoes()
        {
            // By the assertions, the digits are year, month and fortnight: "2020122" is the second
            // half of December 2020, the 16th to the 31st.
            var q = new Quinzena("2020122");
            Assert.Equal("Dez/2020 - Segunda Quinzena", q.Descricao);
            Assert.Equal(new DateTime(2020, 12, 16), q.DataInicial);
            Assert.Equal(new DateTime(2020, 12, 31), q.DataFinal);
            var fev = new Quinzena(new DateTime(2020, 2, 15));
            Assert.Equal("2020021", fev.ToString());
            Assert.Equal(new DateTime(2020, 2, 15), fev.DataFinal);
            // One step moves from the first to the second fortnight of February 2020, which ends
            // on the 29th of that leap year.
            fev.Incrementa(1);
            Assert.Equal(new DateTime(2020, 2, 29), fev.DataFinal);

            var nomes = new List<string>();
            q.PropertyChanged += (s, e) => nomes.Add(e.PropertyName);
            // The step from the second fortnight of December rolls over the year. It raises eight
            // distinct property names, with "Ano" last.
            q.Incrementa(1);
            Assert.Equal("Jan/2021 - Primeira Quinzena", q.Descricao);
            Assert.Equal(2021011, q.ToInteger);
            Assert.Equal(8, nomes.Distinct().Count());
            Assert.Equal("Ano", nomes.Last());
            nomes.Clear();
            // Setting Ano to its current value raises no notification.
            q.Ano = 2021;
            Assert.Empty(nomes);
        }

        [Fact]
        public void Semana_CalculaSemanaEmTornoDoAnoNovo()
        {
            // 1 Jan 2025 falls in the Sunday-to-Saturday week from 29 Dec 2024 to 4 Jan, numbered
            // 52. A time of day on 4 Jan doesn't change that, and 5 Jan begins week 1.
            var s = Semana.CalculaSemana(new DateTime(2025, 1, 1));
            Assert.Equal(52, s.Numero);
            Assert.Equal(new DateTime(2024, 12, 29), s.DataInicial);
            Assert.Equal(new DateTime(2025, 1, 4), s.DataFinal);
            Assert.Equal(52, Semana.CalculaSemana(new DateTime(2025, 1, 4, 18, 0, 0)).Numero);
            s = Semana.CalculaSemana(new DateTime(2025, 1, 5));
            Assert.Equal(1, s.Numero);
            Assert.Equal(new DateTime(2025, 1, 11), s.DataFinal);
        }

        [Fact]
        public void SelectItem_FromEnum()
        {
            var azul = SelectItem.FromEnum(Cor.Azul);
            Assert.Equal("3", azul.Value);
            Assert.Equal("Azul claro", azul.Description);
            Assert.Equal("Verde", SelectItem.FromEnum(Cor.Verde).Description);
            // A string argument, even one that names a member, returns null.
            Assert.Null(SelectItem.FromEnum("Azul"));
        }
    }
}
