/*
 * Enumerable tokens, delimited by TokenStart and TokenEnd, which Replace expands within a
 * profile's strings.
 */
using System.Collections.Generic;

namespace Cyotek.CopyTools
{
	public interface ITokenReplacementService : IEnumerable<Token>
	{
		int Count { get; }

		char TokenEnd { get; }

		char TokenStart { get; }

		string Replace(Profile profile, string value);

		void Reset();
	}
}
