/// <summary>
/// A type entry of the order table. The orders themselves come from the server (OrderTableType);
/// the board keeps a list of these entries but reads nothing from them.
/// </summary>
public class OrdersTableTypeData
{
}
