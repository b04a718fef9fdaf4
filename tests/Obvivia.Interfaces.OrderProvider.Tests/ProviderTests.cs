/*
 * Tests product providers through TestProvider, a minimal subclass that records its shutdown and
 * can be made to throw there. KnownProductProviders is static, so handlers are unhooked in finally
 * blocks to keep state from leaking between tests. Plug-in tests compile a provider assembly at
 * run time into a fresh temp folder, so that ExternalProviders loads it the way it would load a
 * real one. The checks cover loading, passing over abstract classes and leaving out providers that
 * cannot be created.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using System.Xml;
using Microsoft.CSharp;
using Xunit;

namespace Obvivia.Interfaces.OrderProvider.Tests
{
	/// <summary>A provider that a plug-in author would write, overriding only what it must.</summary>
	public class TestProvider : ProductProvider
	{
		/// <summary>
		/// Set by Shutdown before any throw, so a test can see that the call was made.
		/// </summary>
		public bool bShutdown;
		/// <summary>
		/// When set, Shutdown throws after marking itself, to show that the registry carries on.
		/// </summary>
		public bool bThrowOnShutdown;

		public override string ID { get { return "test.provider"; } }
		public override string Name { get { return "Test provider"; } }
		public override string GroupName { get { return "Tests"; } }
		public override string Vendor { get { return "Obvivia"; } }
		public override XmlElement Settings { get; set; }

		public override void Shutdown()
		{
			bShutdown = true;
			if (bThrowOnShutdown) throw new InvalidOperationException("Shutdown failed");
		}
	}

	/// <summary>Product providers: the registry, host requests, plug-in loading and defaults.</summary>
	public class ProviderTests
	{
		[Fact]
		public void RegistryHoldsProvidersAndForwardsHostRequests()
		{
			TestProvider Failing = new TestProvider { bThrowOnShutdown = true };
			TestProvider Provider = new TestProvider();
			KnownProductProviders.Add(Failing);
			KnownProductProviders.Add(Provider);
			KnownProductProviders.Add(Provider);
			// Adding the same provider twice still leaves it in the registry only once.
			Assert.Single(KnownProductProviders.AllProviders, pp => pp == Provider);

			// A Control needs a display, so the host requests are made without a host window.
			bool? bForced = null;
			bool bCustomized = false;
			RequestUpdateHandler OnUpdate = (Host, bForce) => bForced = bForce;
			RequestCustomHandler OnCustomize = Host => bCustomized = true;
			KnownProductProviders.ProviderUpdateRequest += OnUpdate;
			KnownProductProviders.CustomizeRequest += OnCustomize;
			try
			{
				// CanCustomize is true only while a customize handler is hooked; it is false again
				// after unhooking.
				Assert.True(KnownProductProviders.CanCustomize);
				KnownProductProviders.RequestUpdates(null, true);
				KnownProductProviders.Customize(null);
			}
			finally
			{
				// Unhooks in finally because the events are static, and a handler left behind
				// would break HostRequestsThrowWhileNoHandlerIsHooked.
				KnownProductProviders.ProviderUpdateRequest -= OnUpdate;
				KnownProductProviders.CustomizeRequest -= OnCustomize;
			}
			Assert.True(bForced);
			Assert.True(bCustomized);
			Assert.False(KnownProductProviders.CanCustomize);

			// A provider that fails to shut down does not keep the others from it.
			KnownProductProviders.Shutdown();
			Assert.True(Failing.bShutdown);
			Assert.True(Provider.bShutdown);
		}

		[Fact]
		public void HostRequestsThrowWhileNoHandlerIsHooked()
		{
			// With no handler hooked, each host request throws rather than being ignored.
			Assert.Throws<Exception>(() => KnownProductProviders.RequestUpdates(null, false));
			Assert.Throws<Exception>(() => KnownProductProviders.Customize(null));
		}

		[Fact]
		public void ProviderDefaultsOfferNothingToOrder()
		{
			TestProvider Provider = new TestProvider();
			ProjectSpec BuildProject;
			OrderWrapperEx BuildOrder;
			string sNewsSource, sDefaultNews;

			Assert.Equal("Test provider", Provider.ToString());
			// By default the settings name is the provider's full type name.
			Assert.Equal(typeof(TestProvider).FullName, Provider.SettingsName);
			Assert.Equal(ProductUpdateStatus.NotRequested, Provider.ProductUpdateStatus);
			Assert.Empty(Provider.GetProjectSpecs());
			Assert.Null(Provider.GetProject("BB1"));
			Assert.Empty(Provider.GetCategoryNames());
			Assert.Empty(Provider.GetCategoryProjectIDs("Wedding"));
			Assert.Empty(Provider.GetCategoryProjectSpecs("Wedding"));
			Assert.Empty(Provider.GetOrderProjectOptions(null));
			Assert.False(Provider.CanOrder(null));
			Assert.False(Provider.PrepareOrder(null, "1", out BuildProject, out BuildOrder));
			Assert.Null(BuildProject);
			Assert.Null(BuildOrder);
			Assert.False(Provider.Order(null));
			Assert.False(Provider.GetProductNews("BB1", out sNewsSource, out sDefaultNews));
			// Concatenating the two out strings gives an empty string, so neither of them carries
			// news.
			Assert.Equal(string.Empty, sNewsSource + sDefaultNews);
			Assert.Null(Provider.LastException);
			Assert.Equal(string.Empty, Provider.GetString("Title"));
		}

		/// <summary>Compiles a plug-in X/X.dll under Root whose provider class has the given constructor,
		/// derived through an abstract provider class declared first when AbstractBase is given.</summary>
		static void BuildPlugin(string Root, string Name, string Constructor, string AbstractBase = null)
		{
			// Each plug-in gets its own subfolder named after it, with the DLL of the same name
			// inside.
			string sFolder = Path.Combine(Root, Name);
			Directory.CreateDirectory(sFolder);
			string sBase = "Obvivia.Interfaces.OrderProvider.ProductProvider";
			// The generated provider returns the folder passed to Initialize as its Name, so a
			// test can see that Initialize ran and with what argument.
			string sSource = (AbstractBase == null ? "" : "public abstract class " + AbstractBase + " : " + sBase + " { } ") +
				"public class " + Name + " : " + (AbstractBase ?? sBase) + " {" +
				" static string sFolder; " + Constructor +
				" public override void Initialize(string LocalDataFolder) { sFolder = LocalDataFolder; }" +
				" public override string ID { get { return \"" + Name + "\"; } }" +
				" public override string Name { get { return sFolder; } }" +
				" public override string GroupName { get { return \"Plug-ins\"; } }" +
				" public override string Vendor { get { return \"Obvivia\"; } }" +
				" public override System.Xml.XmlElement Settings { get { return null; } set { } } }";
			// References the interface assembly and System.Xml, since the generated source uses
			// ProductProvider and XmlElement.
			CompilerParameters cpPlugin = new CompilerParameters(
				new[] { typeof(ProductProvider).Assembly.Location, "System.Xml.dll" }, Path.Combine(sFolder, Name + ".dll"));
			CompilerResults crPlugin = new CSharpCodeProvider().CompileAssemblyFromSource(cpPlugin, sSource);
			// Fails the test at once if the generated source does not compile.
			Assert.Empty(crPlugin.Errors);
		}

		static string NewFolder()
		{
			// A GUID in the name gives each test its own folder, so plug-ins from different tests
			// are never mixed.
			string sFolder = Path.Combine(Path.GetTempPath(), "Providers" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(sFolder);
			return sFolder;
		}

		[Fact]
		public void PluginsAreLoadedFromTheirSubfoldersAndInitialized()
		{
			string sRoot = NewFolder();
			BuildPlugin(sRoot, "LoadablePlugin", "public LoadablePlugin() { }");
			// An empty subfolder must not add a provider or cause an error.
			Directory.CreateDirectory(Path.Combine(sRoot, "Empty"));

			ProductProvider Provider = Assert.Single(ExternalProviders.GetProviders(sRoot, "/data/providers"));

			Assert.Equal("LoadablePlugin", Provider.ID);
			Assert.Equal("/data/providers", Provider.Name);
			// A root folder that does not exist gives an empty result rather than an exception.
			Assert.Empty(ExternalProviders.GetProviders(Path.Combine(sRoot, "Missing"), "/data/providers"));
		}

		[Fact]
		public void AbstractProviderClassExportedFirstIsPassedOver()
		{
			string sRoot = NewFolder();
			// The abstract base is declared before the provider in the same assembly, and the
			// loader must skip it.
			BuildPlugin(sRoot, "DerivedPlugin", "public DerivedPlugin() { }", "BaseProvider");

			Assert.Equal("DerivedPlugin", Assert.Single(ExternalProviders.GetProviders(sRoot, "/data/providers")).ID);
		}

		[Fact]
		public void PluginThatCannotBeCreatedIsLoggedAndLeftOut()
		{
			string sRoot = NewFolder();
			// The only constructor takes an int, so the loader has no parameterless constructor to
			// call.
			BuildPlugin(sRoot, "UncreatablePlugin", "public UncreatablePlugin(int nCount) { }");
			TextWriter twConsole = Console.Out;
			StringWriter swLog = new StringWriter();
			// Redirects the console so that the loader's message can be checked, and puts it back
			// in finally.
			Console.SetOut(swLog);
			ProductProvider[] lstProviders;
			try
			{
				lstProviders = ExternalProviders.GetProviders(sRoot, "/data/providers");
			}
			finally
			{
				Console.SetOut(twConsole);
			}

			Assert.Empty(lstProviders);
			Assert.Contains("Unable to create provider UncreatablePlugin", swLog.ToString());
		}
	}
}
