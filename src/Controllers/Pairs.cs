using System;

namespace FenraTo.Web
{
    /// <summary>A client and its family's name (JobService's order summary), equal when both are.</summary>
    public class ClientFamilyPair<TClient, TFamily> : Tuple<TClient, TFamily>
    {
        public ClientFamilyPair(TClient clientCode, TFamily familyName) : base(clientCode, familyName) { }

        public TClient ClientCode => Item1;

        public TFamily FamilyName => Item2;
    }
}

namespace FenraTo.Web.Controllers
{
    /// <summary>Join keys of the mail jobs' queries: equal when their parts are equal.</summary>
    public class ClientFamilyPair2<TClient, TFamily> : Tuple<TClient, TFamily>
    {
        public ClientFamilyPair2(TClient client, TFamily family) : base(client, family) { }
    }

    public class ClientSegmentPair<TClient, TSegment> : Tuple<TClient, TSegment>
    {
        public ClientSegmentPair(TClient client, TSegment segment) : base(client, segment) { }
    }

    public class ClientContractFormat<TClient, TSegment, TContract, TFormat> : Tuple<TClient, TSegment, TContract, TFormat>
    {
        public ClientContractFormat(TClient client, TSegment segment, TContract contract, TFormat format) : base(client, segment, contract, format) { }
    }

    /// <summary>An item with the rows a group join matched to it.</summary>
    public class ItemLeftsPair<TItem, TLefts> : Tuple<TItem, TLefts>
    {
        public ItemLeftsPair(TItem item, TLefts lefts) : base(item, lefts) { }

        public TLefts lefts => Item2;
    }
}
