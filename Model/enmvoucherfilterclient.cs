namespace Model
{
    /// <summary>Which clients a voucher report takes.</summary>
    public enum enmvoucherfilterclient
    {
        allclient
    }
}
