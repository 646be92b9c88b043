/*
 * Lists and maintains productmaster rows, which carry no firm column. Reads go through ViewLoad
 * for paging and single-product lookup, and writes go through SaveByAction.
 */
using Model;

namespace BLL
{
    public class bllProductMaster : bllBase
    {
        public bllProductMaster(modUser user) : base(user)
        {
        }

        /// <summary>The products offered on the option type (all when it is empty; with vProductCode, that one's row).</summary>
        public clsZipFile GetFullProductMaster(int? vRecordnumber, bool AllRecords, string vProductCode, string tcOptionType, out int vCount)
        {
            // A product with a null optiontype is offered for every type, and an empty type
            // returns all products. A non-empty vProductCode switches ViewLoad into lookup mode.
            return ViewLoad(GetDataTable("select productcode, productname, optiontype from productmaster where :type = '' or optiontype is null or optiontype = :type order by 1",
                Param(":type", tcOptionType ?? "")), vRecordnumber, AllRecords, !string.IsNullOrEmpty(vProductCode), vProductCode, out vCount, out int _);
        }

        public string SetProductMaster(GetProductMaster vProductParam, string UserAction, out string gMessage)
        {
            GetProductMaster p = vProductParam;
            // An empty option type is stored as null, which makes the product appear for every
            // option type. The result message is also copied into gMessage.
            return gMessage = SaveByAction("Product " + p.ProductCode, UserAction,
                "insert into productmaster (productcode, productname, optiontype) values (:code, :name, :type) on conflict do nothing",
                "update productmaster set productname = :name, optiontype = :type where productcode = :code",
                "delete from productmaster where productcode = :code",
                Param(":code", p.ProductCode), Param(":name", p.ProductName), Param(":type", string.IsNullOrEmpty(p.OptionType) ? null : p.OptionType));
        }
    }
}
