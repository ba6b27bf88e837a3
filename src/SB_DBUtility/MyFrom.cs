/*
 * Builds the FROM text of a query. The constructor sets the main table, and each FastInnerJoin
 * call appends one join clause in call order. ToString and ToJoin join these pieces with spaces
 * for MyQuery.
 */
using System.Collections.Generic;

namespace SB_DBUtility
{
    /// <summary>
    /// 查询的表及连接：主表以自己的表名出现（不使用别名），连接依次追加。
    /// </summary>
    public class MyFrom
    {
        private string mainTable;
        private List<string> joins = new List<string>();

        /// <summary>
        /// 以主表构造
        /// </summary>
        public MyFrom(string mainTable)
        {
            this.mainTable = mainTable;
        }

        /// <summary>
        /// 以主表构造（distinct：去重；分页查询本身已按主键去重，它不改变生成的语句）
        /// </summary>
        public MyFrom(string mainTable, bool distinct)
            : this(mainTable)
        {
        }

        /// <summary>
        /// 内连接：INNER JOIN rightTable ON leftTable.leftColumn = rightTable.rightColumn
        /// </summary>
        public void FastInnerJoin(string leftTable, string rightTable, string leftColumn, string rightColumn)
        {
            // Argument {1} is the right table, so FastInnerJoin("Orders", "Items", "Id",
            // "OrderId") gives INNER JOIN Items ON Orders.Id = Items.OrderId.
            joins.Add(string.Format("INNER JOIN {1} ON {0}.{2} = {1}.{3}", leftTable, rightTable, leftColumn, rightColumn));
        }

        /// <summary>
        /// 只有连接部分
        /// </summary>
        public string ToJoin()
        {
            return string.Join(" ", joins.ToArray());
        }

        /// <summary>
        /// 主表及连接
        /// </summary>
        public override string ToString()
        {
            // Trim removes the trailing space left when there are no joins, so a lone main table
            // Orders stays Orders.
            return (mainTable + " " + ToJoin()).Trim();
        }
    }
}
