/// <summary>
/// Rows of Resources "Table/&lt;table class&gt;", loaded by SingletonTable; TableStation keeps the
/// instance.
/// </summary>
public class TableBase<T1> : SingletonTable<TableBase<T1>, T1> where T1 : struct
{
}
