/*
 * Declares callback delegate types nested in MetaData, each taking one record, or an int record
 * number for progress.
 */
namespace UDI_API;

public partial class MetaData
{
    public delegate void Delg_queryPrintCB(PrintRecord rec);

    public delegate void Delg_queryLabelCB(LabelRecord rec);

    public delegate void Delg_queryRecordCB(SubmitRecord rec);

    public delegate void Delg_queryStockCB(StockRecord rec);

    public delegate void Delg_bakcupProgressCB(int recNum);
}
