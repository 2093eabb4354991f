/*
 * Runs the content tree wizard's view model end to end against real files in a fresh temporary
 * folder, then checks what it left behind: the root content file's includes, the generated
 * content_auto_generated_<type>.xml files and the pending changelists in the folder-backed
 * Perforce server. Each test builds its view model through the same sequence of calls (construct,
 * UpdateFileViewModelFlags, AddFiles, set scene types), then calls AddFilesToContentTree and reads
 * the results back with the static XML helpers. Several assertions compare sequences in document
 * order, so the order in which nodes, edges, includes and opened files are written is part of what
 * is checked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ContentTreeWizard.Resources;
using RSG.Pipeline.Core;
using Xunit;

namespace ContentTreeWizard.Tests
{
    /// <summary>
    /// Drives the wizard's view model over a small tools tree made in a temporary folder: a
    /// config, an art folder, a root content file including maps.xml, and a Perforce server
    /// folder holding both content files. The tests set RSG_CONFIG, so they stay in this class.
    /// </summary>
    public class MainWindowViewModelTests : IDisposable
    {
        #region Constants
        /// <summary>
        /// Core is the config's core project and lists release before dev, so its default branch is
        /// the second entry. Its art variable is 'art', which matches ArtFile's folder under the
        /// root.
        /// </summary>
        private const string Config =
            @"<config core='core'>
                <project name='dlc' friendlyName='DLC' defaultBranch='dev' workspace='.' server='server'>
                  <branch name='dev' content='dlc/content.xml' />
                </project>
                <project name='core' friendlyName='Core' defaultBranch='dev' workspace='.' server='server'>
                  <branch name='release' content='release/content.xml' />
                  <branch name='dev' content='content/content.xml'>
                    <variable name='art' value='art' />
                    <variable name='export' value='export' />
                    <variable name='processed' value='processed' />
                    <target platform='x64' folder='build' />
                  </branch>
                </project>
              </config>";

        /// <summary>
        /// The include uses the XInclude namespace, so Includes matches it by local name rather
        /// than by full name.
        /// </summary>
        private const string RootContent =
            @"<graphml xmlns:xi='http://www.w3.org/2003/XInclude'><xi:include href='maps.xml' /></graphml>";

        /// <summary>
        /// Lists old.max under $(art), which is why every test treats that file as already in the
        /// tree.
        /// </summary>
        private const string MapsContent =
            @"<graphml><graph><node id='old:source'><data key='path'>$(art)\old.max</data></node></graph></graphml>";
        #endregion // Constants

        #region Fields
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own random folder.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        #endregion // Fields

        #region Constructor
        public MainWindowViewModelTests()
        {
            this.WriteFile("config.xml", Config);
            this.WriteFile("content/content.xml", RootContent);
            // Each content file is also placed under server/depot at the same relative path. That
            // makes "edit" on content.xml succeed, while the generated files, which are absent
            // from the depot, are opened with "add".
            this.WriteFile("server/depot/content/content.xml", RootContent);
            this.WriteFile("content/maps.xml", MapsContent);
            this.WriteFile("server/depot/content/maps.xml", MapsContent);
            Environment.SetEnvironmentVariable("RSG_CONFIG", Path.Combine(this._root, "config.xml"));
        }

        public void Dispose()
        {
            Directory.Delete(this._root, true);
        }
        #endregion // Constructor

        #region Wizard steps
        [Fact]
        public void Start_ListsProjectsAndChoosesDefaultBranches()
        {
            MainWindowViewModel vm = new MainWindowViewModel();
            // Projects keep the config's order, and the selection starts on the project the config
            // names as core.
            Assert.Equal(new[] { "dlc", "core" }, vm.Projects.Select(item => item.Project.Name));
            Assert.Same(vm.Projects[1], vm.SelectedProject);
            Assert.Same(vm.Projects[1].Branches[1], vm.SelectedBranch);

            // Changing the project is expected to move the branch selection to that project's
            // default branch.
            vm.SelectedProject = vm.Projects[0];
            Assert.Same(vm.Projects[0].Project.DefaultBranch, vm.SelectedBranch.Branch);
        }

        [Fact]
        public void AddFiles_FlagsFilesAndSkipsListedPaths_RemoveTakesOutSelection()
        {
            string outside = Path.Combine(this._root, "other", "outside.max");
            MainWindowViewModel vm = new MainWindowViewModel();
            vm.UpdateFileViewModelFlags();
            // Four paths go in but only three entries are expected, so the repeated new.max must
            // be dropped. The path under other/ is kept but flagged as not under art.
            vm.AddFiles(new[] { this.ArtFile("old.max"), this.ArtFile("new.max"), outside, this.ArtFile("new.max") });

            Assert.Equal(new[] { true, false, false }, vm.Files.Select(item => item.ExistsInContentTree));
            Assert.Equal(new[] { false, false, true }, vm.Files.Select(item => item.NotRootedUnderArt));

            // An empty selection must disable the command, not just remove nothing.
            Assert.False(vm.RemoveFileCommand.CanExecute(new List<FileViewModel>()));
            vm.RemoveFileCommand.Execute(vm.Files.Take(2).ToList());
            Assert.Equal(new[] { outside }, vm.Files.Select(item => item.Filepath));
            Assert.Equal(1, vm.FileCount);
        }

        [Fact]
        public void ValidateTargetFolder_AcceptsOnlyFoldersUnderTarget()
        {
            MainWindowViewModel vm = new MainWindowViewModel();
            int errorsChanged = 0;
            vm.ErrorsChanged += (sender, e) => errorsChanged++;
            // Both an empty string and an absolute path into the build folder are rejected; only a
            // path starting with $(target) passes.
            foreach (string folder in new[] { "", @"C:\build\maps" })
            {
                vm.TargetFolder = folder;
                Assert.False(vm.ValidateTargetFolder());
                Assert.Equal(new[] { StringTable.TargetFolderPage_InvalidFolder }, vm.GetErrors("TargetFolder").Cast<string>());
            }

            vm.TargetFolder = @"$(target)\maps";
            Assert.True(vm.ValidateTargetFolder());
            Assert.Null(vm.GetErrors("TargetFolder"));
            // Five covers every ErrorsChanged raised over the two failing rounds and the passing
            // one. A change in how often errors are set or cleared changes this count.
            Assert.Equal(5, errorsChanged);
        }

        [Fact]
        public void Finish_WritesAndIncludesGeneratedFilesInOneChangelist()
        {
            MainWindowViewModel vm = this.CreateViewModel(
                Tuple.Create("old.max", SceneType.Map), Tuple.Create("block.max", SceneType.Map), Tuple.Create("crate.max", SceneType.Props));
            // old.max is already in the tree, so only block.max (Map) and crate.max (Props) are
            // expected in the output and in the changelist description.
            Assert.True(vm.AddFilesToContentTree());

            // Includes are appended after the existing maps.xml, one per scene type, in the order
            // the types first appear among the files.
            Assert.Equal(new[] { "maps.xml", "content_auto_generated_map.xml", "content_auto_generated_props.xml" }, this.Includes());
            Assert.DoesNotContain(":old:source", NodeIds(this.Generated("map")));
            Assert.DoesNotContain(":block:source", NodeIds(this.Generated("props")));
            XElement exportEdge = this.Generated("map").Descendants("edge").First(item => (string)item.Attribute("target") == ":block:export");
            Assert.Equal(new[] { "processor", "export_process" }, exportEdge.Elements("data").Select(item => (string)item.Attribute("key")));
            XElement change = Assert.Single(this.LoadChanges().Root.Elements("change"));
            Assert.Equal(String.Format(StringTable.SummaryPage_P4ChangelistDescription,
                String.Format("{0} - Map\n{1} - Props", this.ArtFile("block.max"), this.ArtFile("crate.max"))),
                change.Element("description").Value);
            // The generated files are opened before the root content file, and all three land in
            // the single changelist.
            Assert.Equal(
                new[] { "content_auto_generated_map.xml", "content_auto_generated_props.xml", "content.xml" }
                    .Select(name => "//depot/content/" + name),
                change.Elements("file").Select(item => (string)item.Attribute("depotFile")));

            // A fresh view model reads the tree again through the new include, so block.max must
            // now be found in it.
            MainWindowViewModel next = this.CreateViewModel(Tuple.Create("block.max", SceneType.Map));
            Assert.True(next.Files.Single().ExistsInContentTree);
        }
        #endregion // Wizard steps

        #region Rules
        [Fact]
        public void MapIsPairedWithItsPropsPartnerIgnoringCase_LonePropsIsWrittenAlone()
        {
            // city_01_props.max pairs with City_01.max even though the case differs, and its node
            // ids follow the map's spelling (City_01_props). town_props.max has no map partner, so
            // it gets its own processed and target nodes.
            this.CreateViewModel(Tuple.Create("City_01.max", SceneType.Map), Tuple.Create("city_01_props.max", SceneType.Map),
                Tuple.Create("town_props.max", SceneType.Map)).AddFilesToContentTree();

            XDocument doc = this.Generated("map");
            Assert.Equal(
                new[] { ":City_01:source", ":City_01_props:source", ":City_01:export", ":City_01:scenexml", ":City_01_props:export",
                    ":City_01_props:scenexml", ":City_01:processed", ":City_01:target", ":town_props:source", ":town_props:export",
                    ":town_props:scenexml", ":town_props:processed", ":town_props:target" },
                NodeIds(doc));
            Assert.Equal(@"$(processed)\City_01.zip", Data(Node(doc, ":City_01:processed"), "path"));
            // The two edges from the props partner's nodes into the map's processed zip show the
            // pair sharing one processed output.
            Assert.Equal(2, doc.Descendants("edge").Count(item => (string)item.Attribute("target") == ":City_01:processed"
                && ((string)item.Attribute("source")).StartsWith(":City_01_props:")));
        }

        [Fact]
        public void SourceNodesCarryArchetypesAndEntitiesPerSceneType()
        {
            this.CreateViewModel(Tuple.Create("int.max", SceneType.Interior), Tuple.Create("lod.max", SceneType.LOD),
                Tuple.Create("occl.max", SceneType.Occlusion), Tuple.Create("prop.max", SceneType.Props),
                Tuple.Create("ped.max", SceneType.Ped)).AddFilesToContentTree();

            // max_type carries the XmlConstant value, but the file name uses the lowercased enum
            // name; for PedOutfit that gives "pedoutfit", not "ped_outfit".
            Assert.Equal("interior", Data(Node(this.Generated("interior"), ":int:source"), "max_type"));
            Assert.Equal(new[] { "true", "false" }, Flags(this.Generated("interior"), ":int:source"));
            Assert.Equal(new[] { "true", "true" }, Flags(this.Generated("lod"), ":lod:source"));
            Assert.Equal(new[] { "false", "true" }, Flags(this.Generated("occlusion"), ":occl:source"));
            Assert.Equal(new[] { "true", "false" }, Flags(this.Generated("props"), ":prop:source"));
            // Peds carry neither archetypes nor entities data.
            Assert.Empty(Flags(this.Generated("ped"), ":ped:source"));
        }

        [Fact]
        public void SharedNodesOfPedsOutfitsAndWeaponsAreWrittenOnce()
        {
            // The expected order lists ped_b's nodes before ped_a's. The shared allpeds nodes come
            // once at the end, however many peds are added.
            this.CreateViewModel(Tuple.Create("ped_a.max", SceneType.Ped), Tuple.Create("ped_b.max", SceneType.Ped)).AddFilesToContentTree();
            XDocument peds = this.Generated("ped");
            Assert.Equal(
                new[] { ":ped_b:source", ":ped_b:export", ":ped_b:export:props", ":ped_a:source", ":ped_a:export", ":ped_a:export:props",
                    ":allpeds:export", ":allpeds:export:props", ":allpeds:build", ":allpeds:build:props" },
                NodeIds(peds));
            Assert.Equal(@"$(target)\core_p.rpf", Data(Node(peds, ":allpeds:build:props"), "path"));

            // These runs reuse the same folder and root content file. Files are grouped by prefix:
            // mp_f_ as female, mp_m_ as male, anything else as other. OrderBy removes node order
            // from that check.
            this.CreateViewModel(Tuple.Create("mp_f_top.max", SceneType.PedOutfit), Tuple.Create("mp_f_skirt.max", SceneType.PedOutfit),
                Tuple.Create("mp_m_top.max", SceneType.PedOutfit), Tuple.Create("hat.max", SceneType.PedOutfit)).AddFilesToContentTree();
            XDocument outfits = this.Generated("pedoutfit");
            Assert.Equal(
                new[] { "outfits_merged:female", "outfits_merged:female:props", "outfits_merged:male", "outfits_merged:male:props",
                    "outfits_merged:other", "outfits_merged:other:props" },
                NodeIds(outfits).Where(id => id.StartsWith("outfits_merged:")).OrderBy(id => id));
            Assert.Equal(@"$(target)\core_male.rpf", Data(Node(outfits, "outfits:male:build"), "path"));

            this.CreateViewModel(Tuple.Create("pistol.max", SceneType.Weapon), Tuple.Create("rifle.max", SceneType.Weapon)).AddFilesToContentTree();
            XDocument weapons = this.Generated("weapon");
            // The weapon export and platform nodes appear once each, while every weapon source
            // gets its own edge into the export node.
            Assert.Equal(new[] { "weapon:export", "weapon:platform" }, NodeIds(weapons).Where(id => !id.EndsWith(":source")));
            Assert.Equal(new[] { "weapon:export", "weapon:export", "weapon:platform" },
                weapons.Descendants("edge").Select(item => (string)item.Attribute("target")));
        }

        [Fact]
        public void Finish_ExtendsAnExistingGeneratedFileAndIncludesItOnce()
        {
            // The generated file already exists in both the workspace and the depot, so it must be
            // extended rather than replaced, and opened with "edit".
            const string existing = "<graphml><graph id='autogenerated_Map'><node id='kept:source' /></graph></graphml>";
            this.WriteFile("content/content_auto_generated_map.xml", existing);
            this.WriteFile("server/depot/content/content_auto_generated_map.xml", existing);
            MainWindowViewModel vm = this.CreateViewModel(Tuple.Create("block.max", SceneType.Map));

            // The second run creates changelist 2. The opened file is expected there with its
            // action still "edit", which requires a reopen: an edit on a file that is already open
            // leaves it in changelist 1.
            Assert.True(vm.AddFilesToContentTree());
            Assert.True(vm.AddFilesToContentTree());

            Assert.Equal(new[] { "kept:source", ":block:source" }, NodeIds(this.Generated("map")).Take(2));
            Assert.Equal(new[] { "maps.xml", "content_auto_generated_map.xml" }, this.Includes());
            XElement opened = this.LoadChanges().Descendants("file").Single(item => ((string)item.Attribute("depotFile")).EndsWith("_map.xml"));
            Assert.Equal("edit", (string)opened.Attribute("action"));
            Assert.Equal("2", (string)opened.Parent.Attribute("number"));
        }

        [Fact]
        public void Finish_FailsWhenTheRootContentFileIsUnreadable()
        {
            MainWindowViewModel vm = this.CreateViewModel(Tuple.Create("block.max", SceneType.Map));
            // The tree was already read when the view model was built, so the garbage only affects
            // the finish step, which must report false rather than throw.
            this.WriteFile("content/content.xml", "not xml");
            Assert.False(vm.AddFilesToContentTree());
        }
        #endregion // Rules

        #region Helpers
        /// <summary>
        /// Creates missing parent folders, so callers can write to nested relative paths such as
        /// server/depot/content.
        /// </summary>
        private void WriteFile(string name, string text)
        {
            string filename = Path.Combine(this._root, name);
            Directory.CreateDirectory(Path.GetDirectoryName(filename));
            File.WriteAllText(filename, text);
        }

        private string ArtFile(string name)
        {
            return Path.Combine(this._root, "art", name);
        }

        /// <summary>
        /// A view model whose tree is read, with the art files added and their scene types chosen.
        /// </summary>
        private MainWindowViewModel CreateViewModel(params Tuple<string, SceneType>[] files)
        {
            MainWindowViewModel vm = new MainWindowViewModel();
            vm.UpdateFileViewModelFlags();
            vm.AddFiles(files.Select(item => this.ArtFile(item.Item1)));
            foreach (Tuple<string, SceneType> file in files)
            {
                vm.Files.Single(item => item.Filepath == this.ArtFile(file.Item1)).SceneType = file.Item2;
            }
            return vm;
        }

        /// <summary>
        /// The name matches the lowercase scene type passed in; AddFilesToContentTree must have
        /// created the file, or Load throws.
        /// </summary>
        private XDocument Generated(string sceneType)
        {
            return XDocument.Load(Path.Combine(this._root, "content", "content_auto_generated_" + sceneType + ".xml"));
        }

        private IEnumerable<string> Includes()
        {
            // Only direct children of the root are checked, matched by local name, in document
            // order.
            return XDocument.Load(Path.Combine(this._root, "content", "content.xml")).Root.Elements()
                .Where(item => item.Name.LocalName == "include").Select(item => (string)item.Attribute("href"));
        }

        private XDocument LoadChanges()
        {
            // This file exists only after the view model has opened a file or created a
            // changelist.
            return XDocument.Load(Path.Combine(this._root, "server", "changes.xml"));
        }

        private static IEnumerable<string> NodeIds(XDocument doc)
        {
            return doc.Descendants("node").Select(item => (string)item.Attribute("id"));
        }

        private static XElement Node(XDocument doc, string id)
        {
            // Single also asserts that the id occurs exactly once, which catches duplicated shared
            // nodes.
            return doc.Descendants("node").Single(item => (string)item.Attribute("id") == id);
        }

        private static string Data(XElement node, string key)
        {
            return node.Elements("data").Single(item => (string)item.Attribute("key") == key).Value;
        }

        private static IEnumerable<string> Flags(XDocument doc, string id)
        {
            // Returns the archetypes and entities values in document order, so the expected pairs
            // also fix the order of these data elements.
            return Node(doc, id).Elements("data")
                .Where(item => (string)item.Attribute("key") == "archetypes" || (string)item.Attribute("key") == "entities")
                .Select(item => item.Value);
        }
        #endregion // Helpers
    }
}
