using System;
using System.Collections.Generic;
using UnityEngine;

namespace DORNEMEX {
	public static class Util
	{
		public static void Ignore<T>(T foo) {}

		public static void Swap<T>(ref T a, ref T b)
		{
			T c = a;
			a = b;
			b = c;
		}

		public static bool AlwaysFalse() { return false; }

		public static bool AlwaysTrue() { return true; }

		public static bool ThisPlatformDoesNotLikeForwardSlashesInPathsForFileLib() { return true; }

		/// <summary>
		/// Resets local position, rotation and scale, and returns the same transform so the call
		/// can be chained.
		/// </summary>
		public static Transform MakeIdentityTransform( Transform t )
		{
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			return t;
		}

		public static void LogMemUsage( string label )
		{
		}

		/**
			LINQ's 'Select'. This seems retarded that we would need to write this ( they have a 'ToList' method, 
			but no corresponding forward transform method for 'List' ), but until otherwise demonstrated that Unity
			supports Linq ( autoprops not withstanding ), this is what will be done
		 */
		public static List<R> DORNEMEXSelect<T, R>( List<T> list, Func<T, R> transform_func )
		{
			// A null list gives null, not an empty list, so callers still need to null-check the
			// result.
			if( list == null ) return null;
			List<R> ret_val = new List<R>();
			for( int i = 0; i < list.Count; ++i )
			{
				ret_val.Add( transform_func( list[i] ));
			}
			return ret_val;
		}

		/**
			Array version of the list Select call above.
		 */
		public static R[] DORNEMEXSelect<T, R>( T[] array, Func<T, R> transform_func )
		{
			// Same rule as the list version: null in gives null out, and otherwise the result has
			// exactly the input's length.
			if( array == null ) return null;
			R[] ret_val = new R[array.Length];
			for( int i = 0; i < array.Length; ++i )
			{
				ret_val[i] = transform_func( array[i] );
			}
			return ret_val;
		}

		/**
			LINQ's 'All', in the other direction (useful for 'is the whole list null' checks, and the like)
		 */
		public static bool DORNEMEXAny<T>( List<T> list, Func<T, bool> predicate )
		{
			// Stops at the first match, and an empty list gives false. Unlike the Select helpers,
			// there is no null check here.
			for( int i = 0; i < list.Count; ++i )
			{
				if( predicate( list[i] )) return true;
			}
			return false;
		}

		/**
			Array version of the list 'Any(' call above
		 */
		public static bool DORNEMEXAny<T>( T[] array, Func<T, bool> predicate )
		{
			for( int i = 0; i < array.Length; ++i )
			{
				if( predicate( array[i] )) return true;
			}
			return false;
		}

		/// <summary>
		/// Every character that is not a letter or digit becomes an underscore and the length is
		/// kept, so "a b's" gives "a_b_s".
		/// </summary>
		private static string sanitize_string( string s )
		{
			char[] ca = s.ToCharArray();
			for( int c = 0; c < ca.Length; ++c )
			{
				if( !char.IsLetterOrDigit( ca[c] ))
				{
					ca[c] = '_';
				}
			}
			return new string( ca );
		}

		public static string GetProductName() { return "Dale Kessler's Sprint Car Racing"; }

		public static string GetSanitizedProductName()
		{
			return sanitize_string( GetProductName() );
		}


		public static string GetShortProductName() { return sanitize_string( "SprintCarRacing" ); }
	}
}
