/*
 * Marks a Process failure that ParallelProcessor counts and may cancel on.
 */
using System;

namespace Common
{
	public class ParallelProcessorException : Exception
	{
		public ParallelProcessorException(string message) : base(message) { }
	}
}
