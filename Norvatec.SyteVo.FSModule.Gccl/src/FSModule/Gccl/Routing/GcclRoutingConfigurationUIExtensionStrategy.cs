/*
 * Supplies the routing UI for the Gccl gateway on top of the shared gateway strategy. OnBuiltUp
 * subscribes to language and module-address changes, and both events refresh the toolbar item's
 * text, which combines the gateway title and its address. When a routing control is built, a
 * gateway configuration page is added and wired to the injected presenter, and the two navigation
 * items get localized titles and images. Saving and loading that page go through the presenter,
 * and DisposeUI disposes the page itself. OnTearingDown removes the event handlers that OnBuiltUp
 * added.
 */
using System;
using System.Windows.Forms;

using SolsaTra.V1.Station.UI;
using FSResourceManagement;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using Norvatec.SyteVo.FSModule.Common.Routing;
using Norvatec.SyteVo.FSModule.Gccl.ConfigPages;
using Norvatec.SyteVo.FSModule.Gccl.Properties;
using Norvatec.SyteVo.FSModule.Gateway.Common.Routing;
using Norvatec.SyteVo.FSModule.G485Module.Module;
using Norvatec.SyteVo.FSRouting.UI.Common;
using Norvatec.SyteVo.Misc.ConfigDialog;
using Norvatec.SyteVo.Misc.Utils;

namespace Norvatec.SyteVo.FSModule.Gccl.Routing
{
	/// <summary>
	/// RoutingConfigurationUIExtensionStrategy for the Gccl gateway.
	/// </summary>
	internal sealed class GcclRoutingConfigurationUIExtensionStrategy : GWRoutingConfigurationUIExtensionStrategy
	{
		#region private members

		/// <summary>
		/// Gets its resource package in OnBuiltUp and then supplies localized values for the
		/// "Title" property of each item it is given.
		/// </summary>
		private GenericLocalizer _genericLocalizer = new GenericLocalizer();
		private ImageResourceHelper _images = new ImageResourceHelper();
		/// <summary>
		/// A single instance for the object's lifetime: CreateSpecificToolStripItem returns it,
		/// ActivateRoutingItemCore activates it, and the event handlers change its text in place.
		/// </summary>
		private readonly RoutingViewToolStripItem _toolStripItem = new RoutingViewToolStripItem();
		/// <summary>
		/// Null until a routing control adds its page, and set back to null by DisposeUI.
		/// </summary>
		private ConfigPageItem _gatewayConfigPageItem;

		private GcclConfigPagePresenter _presenter;

		#endregion

		#region properties
		/// <summary>
		/// Injected by the container and used without a null check in OnBuiltUp, OnTearingDown and
		/// UpdateToolStripItemText.
		/// </summary>
		[ServiceDependency]
		public G485BackplaneModule G485Gateway { get; set; }

		[ServiceDependency]
		public IStationUI StationUI { get; set; }

		/// <summary>
		/// The container creates a new presenter for this strategy, and Dispose releases it.
		/// </summary>
		[CreateNew]
		public GcclConfigPagePresenter Presenter
		{
			get { return _presenter; }
			set { _presenter = value; }
		}
		#endregion properties

		#region public methods

		/// <summary>
		/// Performs setup after Module is built up.
		/// </summary>
		public override void OnBuiltUp(string id)
		{
			base.OnBuiltUp(id);

			_genericLocalizer.ResourcePackage = ResourceHelper.ResourcePackage;

			// Every subscription made here is removed in OnTearingDown, so these sources stop
			// calling into this object after teardown.
			ResourceHelper.ResourcePackage.LanguageChanged += ResourcePackage_LanguageChanged;

			G485Gateway.ModuleAddressChanged += Module_ModuleAddressChanged;
		}

		/// <summary>
		/// Performes cleanup on TearingDown.
		/// </summary>
		public override void OnTearingDown()
		{
			base.OnTearingDown();

			ResourceHelper.ResourcePackage.LanguageChanged -= ResourcePackage_LanguageChanged;

			G485Gateway.ModuleAddressChanged -= Module_ModuleAddressChanged;
		}

		/// <summary>
		/// Releases resources.
		/// </summary>
		/// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// The finally block makes sure base.Dispose still runs if disposing one of the members
			// throws.
			try
			{
				if (disposing)
				{
					MemberDisposer.Dispose(ref _presenter);
					MemberDisposer.Dispose(ref _images);
					MemberDisposer.Dispose(ref _genericLocalizer);
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}
		#endregion public methods

		#region private methods
		private void LocalizeNavigationButtons(RoutingControl control)
		{
			// The localizer needs the property name and the resource ID for each item, so that
			// titles can be set again from resources.
			_genericLocalizer.SetProperty(control.CpuToNetworkItem, "Title");
			_genericLocalizer.SetResourceId(control.CpuToNetworkItem, ResourceHelper.ResourceIds.cl0GcclCpuToNetworkNavigationButton);

			_genericLocalizer.SetProperty(control.NetworkToCpuItem, "Title");
			_genericLocalizer.SetResourceId(control.NetworkToCpuItem, ResourceHelper.ResourceIds.cl0GcclNetworkToCpuNavigationButton);

			control.CpuToNetworkItem.Image = _images.CachedGeneralConfigurationModule;
			control.NetworkToCpuItem.Image = _images.CachedGeneralConfigurationPlc;
		}

		private void AddGatewayConfigurationPage(RoutingControl control)
		{
			// A new page is made for each routing control, and it becomes the presenter's Control
			// so that LoadConfig and SaveConfig act on it.
			var page = new GcclConfigPage();
			Presenter.Control = page;

			_gatewayConfigPageItem = new ConfigPageItem(page, _images.CachedGeneralSettingsConfigPage);

			_genericLocalizer.SetProperty(_gatewayConfigPageItem, "Title");
			_genericLocalizer.SetResourceId(_gatewayConfigPageItem, ResourceHelper.ResourceIds.cl0GatewayConfiguration);

			// Added before LocalizeNavigationButtons runs, because OnCreateRoutingControl calls
			// them in that order.
			control.AddNavigationItem(_gatewayConfigPageItem);
		}

		private void UpdateToolStripItemText()
		{
			// The resource format gets the gateway title and the module address, so changing the
			// address or the language rebuilds the text with the current values.
			_toolStripItem.Text = StringHelper.Format(
				ResourceHelper.cl2G485RoutingToolbarButton,
				G485Gateway.UIInfo.Title,
				G485Gateway.ModuleAddress);
		}
		#endregion

		#region protected methods
		/// <summary>
		/// Create the ToolstripItem for the specific module UIExtension.
		/// </summary>
		/// <returns>The created ToolStripItem or null if none is to be created</returns>
		public override ToolStripItem CreateSpecificToolStripItem()
		{
			// Only the images are set here; the text comes from UpdateToolStripItemText and is
			// updated again later by the event handlers.
			_toolStripItem.Image = _images.CachedRouting;
			_toolStripItem.LargeImage = _images.CachedRoutingLarge;

			UpdateToolStripItemText();

			return _toolStripItem;
		}

		/// <summary>
		/// Activates the routing view within the sytevo program
		/// </summary>
		protected override void ActivateRoutingItemCore()
		{
			if (_toolStripItem != null)
			{
				StationUI.ActivateRoutingItem(_toolStripItem);
			}
		}

		private void Module_ModuleAddressChanged(object sender, EventArgs e)
		{
			UpdateToolStripItemText();
		}

		private void ResourcePackage_LanguageChanged(object sender, EventArgs e)
		{
			UpdateToolStripItemText();
		}
		#endregion

		#region protected overrides
		protected override RoutingControl OnCreateRoutingControl()
		{
			// The base class builds the control first, and the gateway page and the localized
			// navigation buttons are then added to it.
			var control = base.OnCreateRoutingControl();

			AddGatewayConfigurationPage(control);

			LocalizeNavigationButtons(control);

			return control;
		}

		public override void DisposeUI()
		{
			base.DisposeUI();

			// GatewayConfigPage is not disposed by RoutingControl so we do it here.
			if (_gatewayConfigPageItem != null)
			{
				MemberDisposer.DisposeIfNotNull(_gatewayConfigPageItem.ConfigPage);

				// Set to null so that a repeated DisposeUI does not dispose the same page again.
				_gatewayConfigPageItem = null;
			}
		}

		protected override void SaveGatewayConfigPage(bool updateProcessImage, SaveConfigurationContext context)
		{
			// Only the context is passed on to the presenter.
			Presenter.SaveConfig(context);
		}

		protected override void LoadGatewayConfigPage()
		{
			Presenter.LoadConfig();
		}
		#endregion
	}
}
