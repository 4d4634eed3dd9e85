using System.Collections;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Input;
using de.BrileTia.Core.UI;
using de.BrileTia.UI;
using de.BrileTia.UI.Resources;
using de.BrileTia.UI.SaveWindowState;
using Xunit;

namespace WWS.Tests.UI
{
    public class UITests
    {
        public sealed class ColumnsState : StateElement
        {
            public int Count { get; set; }
        }

        public sealed class LoginData
        {
            public string UserName { get; set; }
        }

        public enum RoundingKind
        {
            [LocalizedStringLoaderDescription("testRoundingFloor")]
            Floor,
            [LocalizedStringLoaderDescription("testKeyNobodyHas")]
            Ceiling,
        }

        private sealed class TestStrings : StringResourceLoaderBase
        {
            /// <summary>
            /// "testKeyNobodyHas" is left out on purpose to cover the missing-key fallback.
            /// </summary>
            protected override IDictionary Strings { get; } = new Hashtable { ["testRoundingFloor"] = "Abrunden", ["testXOfY"] = "{0} von {1}" };
        }

        private static readonly TestStrings Strings = new TestStrings();

        [Fact]
        public void XmlSerializerWritesAndReadsStateObject()
        {
            // Both types must be registered, or the serializer cannot read back the derived
            // element or the additional data.
            XMLSaveWindowStatesSerializer.GlobalAdditionalTypes.Add(typeof(ColumnsState));
            XMLSaveWindowStatesSerializer.GlobalAdditionalTypes.Add(typeof(LoginData));
            var serializer = new XMLSaveWindowStatesSerializer();
            var states = new StateObject { Additional = new LoginData { UserName = "mia" } };
            states.Elements.Add(new ColumnsState { Name = "list", Count = 7 });
            var stream = new MemoryStream();

            serializer.Serialize(stream, states);
            stream.Position = 0;
            var read = serializer.Deserialize(stream);

            Assert.Equal("mia", Assert.IsType<LoginData>(read.Additional).UserName);
            var element = Assert.IsType<ColumnsState>(Assert.Single(read.Elements));
            Assert.Equal(("list", 7), (element.Name, element.Count));
        }

        [Fact]
        public void RelayICommandAsksCanExecuteAndRunsExecute()
        {
            object executed = null;
            // The predicate rejects null, so CanExecute(null) is false.
            ICommand command = new RelayICommand<string>(p => p != null, p => executed = p);

            Assert.False(command.CanExecute(null));
            Assert.True(command.CanExecute("a"));
            command.Execute("a");
            Assert.Equal("a", executed);
            // Without a predicate, CanExecute is always true.
            Assert.True(new RelayICommand(p => { }).CanExecute(null));
        }

        [Fact]
        public void MoveCommandMovesWithinTheCollectionOnly()
        {
            var items = new ObservableCollection<string> { "a", "b", "c" };
            // -1 moves an item one place up, so the first item cannot move.
            var up = new ObservableCollectionMoveCommand<string>(-1, () => items);

            Assert.False(up.CanExecute("a"));
            up.Execute("c");
            Assert.Equal(new[] { "a", "c", "b" }, items);
        }

        [Fact]
        public void StringLoaderFindsAndFormatsStrings()
        {
            // Arguments are filled into the {0} and {1} placeholders.
            Assert.Equal("2 von 5", Strings.FindString("testXOfY", 2, 5));
            // A missing key comes back as the key itself.
            Assert.Equal("missingKey", Strings.FindString("missingKey"));
            Assert.True(StringResourceLoaderBase.TryFindStringInAll("testRoundingFloor", out var value));
            Assert.Equal("Abrunden", value);
        }

        [Fact]
        public void LocalizedStringLoaderDescriptionIsLookedUpInTheLoaders()
        {
            // Reading the field makes sure the loader exists before the lookup searches all
            // loaders.
            Assert.NotNull(Strings);
            Assert.Equal("Abrunden", RoundingKind.Floor.GetDescription());
            // When no loader has the key, the description falls back to the key.
            Assert.Equal("testKeyNobodyHas", RoundingKind.Ceiling.GetDescription());
        }
    }
}
