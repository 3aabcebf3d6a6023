/*
 * A disposable store of string events that can be pushed, swapped, read and cleared.
 */
using System;
using System.Collections.Generic;
    
namespace DeltaDNA
{
	public interface IEventStore : IDisposable
	{
	
		bool Push(string obj);
		bool Swap();
		List<string> Read();
		void ClearOut();
		void ClearAll();
		
	}
	
}
