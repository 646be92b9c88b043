/*
 * Reads and writes two firm-scoped tables. clientcommitem holds a maximum quantity per client,
 * exchange and item. atompaymentgateway holds the firm's merchant and product ids and its request
 * and return URLs. The item update follows the shared add/change/delete pattern: the client check
 * runs before an add, and the insert succeeds only for a client in the firm's master. Gateway
 * settings are upserted on the firm number, so a firm never has more than one settings row.
 */
using Model;

namespace BLL
{
    /// <summary>The commodity items a client may trade (clientcommitem), and the firm's Atom payment gateway settings.</summary>
    public class bllClientCommItemModification : bllBase
    {
        public bllClientCommItemModification(modUser user) : base(user)
        {
        }

        public clsZipFile GetAtomPaymentGatewayDetails()
        {
            // Reads the firm's gateway row; the upsert in saveAtomPaymentGateway keeps at most one
            // such row per firm.
            return ToZipFile(GetList<ModAtomPaymentGateway>("select merchantid, productid, requesturl, returnurl from atompaymentgateway where firmnumber = :firm", Param(":firm", User?.FirmNumber)));
        }

        public clsZipFile GetClientCommId(int? vRecordnumber, bool AllRecords, string cclientcode, out int vCount, out string[] RoleButton)
        {
            RoleButton = RoleButtons("Client Commodity Item Modification");
            // The inner join hides items whose client is not in clientmaster. Rows come ordered by
            // client, exchange and item, and a null client code lists all clients.
            return PagedLoad(GetDataTable("select i.clientcode, c.clientname, i.exchangecode, i.itemcode, i.maxquantity from clientcommitem i join clientmaster c using (firmnumber, clientcode) " +
                "where i.firmnumber = :firm and (:code = '' or i.clientcode = :code) order by 1, 3, 4", Param(":firm", User?.FirmNumber), Param(":code", cclientcode ?? "")),
                vRecordnumber, AllRecords, out vCount);
        }

        public string GetClientCommItemUpdate(modclientcommitemModificationgrd vParam, string UserAction)
        {
            // Item rows are keyed by firm, client, exchange and item, and an update changes only
            // maxquantity.
            return (UserActionOf(UserAction) == 'A' ? MissingClient(vParam.ClientCode) : null) ?? SaveByAction("Item " + vParam.ItemCode + " of client " + vParam.ClientCode, UserAction,
                "insert into clientcommitem select :firm, :code, :exch, :item, :qty where exists (select 1 from clientmaster where firmnumber = :firm and clientcode = :code) on conflict do nothing",
                "update clientcommitem set maxquantity = :qty where firmnumber = :firm and clientcode = :code and exchangecode = :exch and itemcode = :item",
                "delete from clientcommitem where firmnumber = :firm and clientcode = :code and exchangecode = :exch and itemcode = :item",
                Param(":firm", User?.FirmNumber), Param(":code", vParam.ClientCode), Param(":exch", vParam.ExchangeCode), Param(":item", vParam.ItemCode), Param(":qty", vParam.MaxQuantity));
        }

        public string saveAtomPaymentGateway(ModAtomPaymentGateway param)
        {
            // The insert supplies values by position, so it relies on the column order firm,
            // merchant, product, request URL, return URL. An existing firm row has all four
            // settings overwritten.
            ExecuteNonQuery("insert into atompaymentgateway values (:firm, :merchant, :product, :request, :return) on conflict (firmnumber) do update set " +
                "merchantid = :merchant, productid = :product, requesturl = :request, returnurl = :return", Param(":firm", User?.FirmNumber),
                Param(":merchant", param.MerchantId), Param(":product", param.ProductId), Param(":request", param.RequestUrl), Param(":return", param.ReturnUrl));
            // The message is fixed and does not reflect the affected row count.
            return "Payment gateway settings saved";
        }
    }
}
