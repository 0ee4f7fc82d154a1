/*
 * Reads and writes numbered configuration options through a service manager while keeping the
 * first error it meets in ErrorMessage. Once an error is held, every later GetOption or SetOption
 * call returns at once without calling the service, so a caller can make several calls and check
 * WasErrors once at the end. GetOption<T> builds on the string read and converts the text to the
 * requested type.
 */
using System;

namespace TalreRix.GuiTool
{
	class SdfSession
	{
		private readonly SharedLocalBLL.IServiceManager_10 _ServiceManager;

		public string ErrorMessage { get; private set; }

		public bool WasErrors
		{
			// Derived only from ErrorMessage and nothing clears it, so after one failure the
			// session stays failed.
			get { return !String.IsNullOrEmpty( ErrorMessage ); }
		}

		public SdfSession( SharedLocalBLL.IServiceManager_10 serviceManager )
		{
			this._ServiceManager = serviceManager;
		}

		public string GetOption( int configurationItemId )
		{
			if( WasErrors )
				return null;

			var result = this._ServiceManager.GetOption( configurationItemId );
			ErrorMessage = result.Error;
			if( !String.IsNullOrEmpty( ErrorMessage ) )
				return null;

			// A missing value counts as an error, but the null is still returned.
			if( result.Value == null )
				ErrorMessage = String.Format( "Option id='{0}' is undefined.", configurationItemId, result.Value );

			return result.Value;
		}

		public object GetOption<T>( int configurationItemId )
		{
			var value = GetOption( configurationItemId );

			// A missing or failed option returns boxed default(T), e.g. 0 for Int32.
			if( WasErrors )
				return default( T );

			if( typeof( T ) == typeof( string ) )
				return value;

			if( typeof( T ) == typeof( Int64 ) )
			{
				Int64 int64Value;
				// For value "12a" and id 5 the error becomes "Option id='5' has incorrect value
				// '12a'" and 0 is returned.
				if( !Int64.TryParse( value, out int64Value ) )
				{
					ErrorMessage = String.Format( "Option id='{0}' has incorrect value '{1}'", configurationItemId, value );
					return (Int64)0;
				}
				
				return int64Value;
			}

			if( typeof( T ) == typeof( Int32 ) )
			{
				Int32 int32Value;
				if( !Int32.TryParse( value, out int32Value ) )
				{
					ErrorMessage = String.Format( "Option id='{0}' has incorrect value '{1}'", configurationItemId, value );
					return (Int32)0;
				}

				return int32Value;
			}

			if( typeof( T ) == typeof( Guid ) )
			{
				Guid guidValue;
				try
				{
					guidValue = new Guid( value );
				}
				catch
				{
					ErrorMessage = String.Format( "Option id='{0}' has incorrect value '{1}'", configurationItemId, value );
					return Guid.Empty;
				}
				
				return guidValue;
			}

			if( typeof( T ) == typeof( bool ) )
			{
				// Only "1" or any casing of "true" gives true; "0", "yes" or any other text gives
				// false without recording an error.
				return value == "1" || String.Compare( value, "true", true ) == 0 ? true : false;

			}

			throw new NotSupportedException( typeof( T ).ToString() );
		}

		internal SharedLocalBLL.DAL.ServiceQueryResult SetOption( int configurationItemId, string value )
		{
			// A session already in error hands back its stored message without calling the
			// service.
			if( WasErrors )
				return new SharedLocalBLL.DAL.ServiceQueryResult { Error = this.ErrorMessage };

			var result = this._ServiceManager.SetOption( configurationItemId, value );
			if( !String.IsNullOrEmpty( result.Error ) )
				ErrorMessage = result.Error;

			return result;
		}
	}
}
