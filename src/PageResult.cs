/*
 * Carries one page of results: the page's items, its index and size, and the total record count.
 * These are plain settable properties with no checks between them.
 */
using System.Collections.Generic;

namespace Common
{
	public class PageResult<T> where T : new()
	{
		List<T> _pageList = null;
		public List<T> PageList
		{
			get
			{
				return _pageList;
			}
			set
			{
				_pageList = value;
			}
		}
		int _pageIndex = 0;
		public int PageIndex
		{
			get
			{
				return _pageIndex;
			}
			set
			{
				_pageIndex = value;
			}
		}
		int _pageSize = 0;
		public int PageSize
		{
			set
			{
				_pageSize = value;
			}
			get
			{
				return _pageSize;
			}
		}
		int _recordCount = 0;
		public int RecordCount
		{
			set
			{
				_recordCount = value;
			}
			get
			{
				return _recordCount;
			}
		}
	}
}
