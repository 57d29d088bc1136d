// Stand-in for the BestHTTP engine plug-in's PlatformSupport.Collections.ObjectModel.ObservableDictionary
// (own code: the scripts only create one and hand it to SocketOptions, so a plain Dictionary is enough).
using System.Collections.Generic;

namespace PlatformSupport.Collections.ObjectModel
{
    public class ObservableDictionary<TKey, TValue> : Dictionary<TKey, TValue> { }
}
