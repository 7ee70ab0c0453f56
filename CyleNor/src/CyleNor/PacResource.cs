/*
 * Wraps an IPacResource resource manager so callers can look up labels, descriptions, enum items
 * and menus without checking for it first. SetResourceManager stores the manager, and each lookup
 * forwards to it, returning null while none has been set. Overloads without a scope pass the scope
 * "GLOBAL". The DTM module reference is only stored here and dropped by Release.
 */
using CWBASEINTERFACESLib;
using CWBaseDefinitions;

namespace CyleNor
{
	public class PacResource: IPacResource
	{
		/// <summary>
		/// Null until SetResourceManager gets a non-null manager; every lookup checks it before
		/// forwarding.
		/// </summary>
		private IPacResource _PacResource;
		private CWBaseDTM _DTMModule;

		public PacResource(CWBaseDTM DTMModule)
		{
			_DTMModule = DTMModule;
		}

		/// <summary>
		/// Clears only the DTM module reference; the resource manager stays set, so IsUsable can
		/// still be true afterwards.
		/// </summary>
		protected internal virtual void Release()
		{
			_DTMModule = null;
		}

		public bool IsUsable
		{
			get{return (_PacResource != null);}
		}

		public bool SetResourceManager(IPacResource pPacResource)
		{
			bool bResult = false;

			// A null argument leaves any earlier manager in place and returns false.
			if(pPacResource != null)
			{
				_PacResource = pPacResource;
				bResult = true;
			}

			return bResult;
		}

		/// <summary>
		/// Same as calling the scoped overload with "GLOBAL", so GetResourceLabel("x") equals
		/// GetResourceLabel("GLOBAL", "x").
		/// </summary>
		public string GetResourceLabel( string strObjectName ) 
		{
			string strLabel = null;

			if( _PacResource != null )
			{
				strLabel = _PacResource.GetResourceLabel( "GLOBAL", strObjectName );
			}
			return( strLabel );
		}

		public string GetResourceLabel(string strScope, string strObjectName ) 
		{
			string strLabel = null;

			if( _PacResource != null )
			{
				strLabel = _PacResource.GetResourceLabel( strScope, strObjectName );
			}
			return( strLabel );
		}

		public string GetResourceDescription( string strObjectName ) 
		{
			string strDescription = null;

			if( _PacResource != null )
			{
				strDescription = _PacResource.GetResourceDescription( "GLOBAL", strObjectName );
			}
			return( strDescription );
		}


		public string GetResourceDescription( string strScope, string strObjectName ) 
		{
			string strDescription = null;

			if( _PacResource != null )
			{
				strDescription = _PacResource.GetResourceDescription( strScope, strObjectName );
			}
			return( strDescription );
		}

		public string GetResourceEnumItem ( string strObjectName, int iIndex ) 
		{
			string strEnumItem	= null;

			if( _PacResource != null )
			{
				strEnumItem = _PacResource.GetResourceEnumItem( "GLOBAL",	strObjectName, iIndex );
			}
			return( strEnumItem );                    
		
		}
	
		public string GetResourceEnumItem ( string strScope, string strObjectName, int iIndex ) 
		{
			string strEnumItem	= null;

			if( _PacResource != null )
			{
				strEnumItem = _PacResource.GetResourceEnumItem( strScope,	strObjectName, iIndex );
			}
			return( strEnumItem );                    
		}
		
		public string[] GetRootMenus( string strScope ) 
		{                   
			string[] straMenuNames = null;

			if( _PacResource != null )
			{
				straMenuNames = _PacResource.GetRootMenus( strScope );
			}
			return( straMenuNames );
		}
	
		public string[,] GetMenuElements( string strScope, string strMenuName )	
		{
			string[,] straMenuElements	= null;

			if( _PacResource != null )
			{
				straMenuElements = _PacResource.GetMenuElements( strScope, strMenuName );
			}
			return( straMenuElements );
		}
	
		/// <summary>
		/// Unlike the other lookups, this one takes no scope, not even "GLOBAL"; only the object
		/// name is forwarded.
		/// </summary>
		public int[] GetEnumItems( string strObjectName ) 
		{
			int[] iEnumItem = null;

			if( _PacResource != null )
			{
				iEnumItem = _PacResource.GetEnumItems( strObjectName );
			}
			return( iEnumItem );
		}
	}
}
