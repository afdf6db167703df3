/*
 * Keeps up to MaxEntries key/value pairs with least-recently-used eviction: a Hashtable finds
 * entries by key, and a doubly linked list orders them with the oldest at lruHead and the newest
 * at lruTail. Both lookup and store move the touched entry to the tail. When a new key arrives at
 * full capacity, the head is removed, reported through EntryMovedOut and its node reused.
 */
namespace melsatix
{
	/// <summary>
	/// Summary description for Cache.
	/// </summary>

	//##########################################################

	public class Cache
	{
		private class CacheEntry
		{
			public CacheEntry prev ;
			public CacheEntry next ;
			public object key ;
			public object val ;
		}


		private CacheEntry lruHead ;
		private CacheEntry lruTail ;

		public int MaxEntries = 100 ;
		private System . Collections . Hashtable htKey2Entry = new System.Collections.Hashtable ( ) ;

		//==============================

		private CacheEntry removeHead ( )
		{
			CacheEntry ce = lruHead ;

			if ( ce == null )
				lruTail = null ;
			else
			{
				lruHead = lruHead . next ;
				if ( lruHead != null )
					lruHead . prev = null ;
				else
					lruTail = null ;
			}
			return ce ;
		}
		private void addTail ( CacheEntry ce )
		{
			ce . prev = null ;
			ce . next = null ;

			if ( lruHead == null )
			{
				lruHead = ce ;
				lruTail = ce ;
				return ;
			}


			lruTail . next = ce ;
			ce . prev = lruTail ;
			lruTail = ce ;
		}
		/// <summary>
		/// Unlinks ce, advancing lruHead if ce was first, then re-appends it at the tail.
		/// </summary>
		private void moveTail ( CacheEntry ce )
		{
			if ( ce == lruTail )
				return ;
			if ( ce == lruHead )
				lruHead = ce . next ;
			if ( ce . prev != null )
				ce . prev . next = ce . next ;
			if ( ce . next != null )
				ce . next . prev = ce . prev ;
			addTail ( ce ) ;
		}

		/// <summary>
		/// Returns null both for a missing key and for a key stored with a null value.
		/// </summary>
		public object lookup ( object key )
		{
			CacheEntry ce = htKey2Entry [ key ] as CacheEntry ;

			if ( ce == null )
				return null ;
			moveTail ( ce ) ;
			return ce . val ;
		}
		public void store ( object key , object val )
		{
			CacheEntry ce = htKey2Entry [ key ] as CacheEntry ;
			if ( ce != null )
			{
				ce . val = val ;
				moveTail ( ce ) ;
				return ;
			}

			// Example with MaxEntries 2: store a, store b, then lookup a leaves the order b, a, so
			// storing c evicts b.
			if ( htKey2Entry . Count >= MaxEntries )
			{
				ce = removeHead ( ) ;
				onMovedOut ( ce ) ;
			}

			if ( ce == null )
				ce = new CacheEntry ( ) ;

			ce . key = key ;
			ce . val = val ;
			htKey2Entry [ key ] = ce ;
			addTail ( ce ) ;
		}

		public delegate void EntryMovedOutHandler ( object key , object val ) ;
		public event EntryMovedOutHandler EntryMovedOut ;
		private void onMovedOut ( CacheEntry ce )
		{
			htKey2Entry . Remove ( ce . key ) ;
			if ( EntryMovedOut != null )
				EntryMovedOut ( ce . key , ce . val ) ;
		}
	}
}
