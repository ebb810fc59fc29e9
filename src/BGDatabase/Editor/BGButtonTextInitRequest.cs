/*
 * Carries a field and its configured string parameters into a provider's Init call, built by the
 * button text provider factory.
 */
using System.Collections.Generic;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGButtonTextInitRequest
    {
        public readonly BGField Field;
        public readonly IDictionary<string, string> Parameters;

        public BGButtonTextInitRequest(BGField field, IDictionary<string, string> parameters)
        {
            Field = field;
            Parameters = parameters;
        }
    }
}
