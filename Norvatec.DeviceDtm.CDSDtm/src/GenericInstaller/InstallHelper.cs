/*
 * Installer that InstallUtil runs to register the assembly for COM with its code base on install
 * and to unregister it on uninstall. A false result raises InstallException.
 */
using System.ComponentModel;
using System.Configuration.Install;
using System.Runtime.InteropServices;


namespace GenericInstaller
{
	/// <summary>
	/// For use with InstallUtil
	/// </summary>
	[ComVisible(false)]
	[RunInstaller( true )]
	public class InstallHelper : Installer
	{
		public InstallHelper()
		{
		}

		public override void Install( System.Collections.IDictionary stateSaver )
		{
			base.Install( stateSaver );

			// Registering the assembly also invokes the ComRegisterFunction methods it contains.
			RegistrationServices regAsm = new RegistrationServices();
			bool result = regAsm.RegisterAssembly( this.GetType().Assembly, AssemblyRegistrationFlags.SetCodeBase );

			if ( !result ) 
				throw new InstallException("Failed To Register for COM");
		}

		public override void Uninstall( System.Collections.IDictionary savedState )
		{
			base.Uninstall( savedState );

			RegistrationServices regAsm = new RegistrationServices();
			bool result = regAsm.UnregisterAssembly( this.GetType().Assembly );
			if ( !result ) 
				throw new InstallException("Failed To Unregister for COM");
		}
	}
}
