/*
 * Collects the pieces of a SELECT over a MyFrom: display columns, sort columns with directions,
 * and WHERE conditions with their SqlParameters, kept in parallel lists in the order added. ToSql
 * joins them into one ordinary statement, while the ToFast methods hand the pieces separately to
 * the paging query. For paging, sort columns are renamed SortKey0, SortKey1 and so on, so inner
 * and outer queries can both sort by them. Each generating call rebuilds its text from the lists,
 * so it reflects only what was added before it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace SB_DBUtility
{
    /// <summary>
    /// 查询条件构造：显示列、排序、条件及参数，生成普通查询语句和分页查询(SqlPagingHandler.FastPageInfo)的各部分。
    /// </summary>
    public class MyQuery
    {
        private MyFrom from;
        private List<string> columns = new List<string>();
        private List<string> orders = new List<string>();
        /// <summary>
        /// orderDesc[i] is the direction of orders[i]; AddOrder appends to both so their indexes
        /// stay aligned.
        /// </summary>
        private List<bool> orderDesc = new List<bool>();
        private List<SqlParameter> parameters = new List<SqlParameter>();
        //条件：依次以AND或OR与前面的条件结合；同组的条件先在括号内结合
        private List<string> conditions = new List<string>();
        /// <summary>
        /// conditionOr[i] and conditionGroup[i] belong to conditions[i] and are appended together
        /// by AddCondition; group 0 means ungrouped.
        /// </summary>
        private List<bool> conditionOr = new List<bool>();
        private List<int> conditionGroup = new List<int>();

        public MyQuery(MyFrom from)
        {
            this.from = from;
        }

        #region 列及排序

        /// <summary>
        /// 增加显示列（列名或带别名的表达式）
        /// </summary>
        public void AddColumn(string column)
        {
            columns.Add(column);
        }

        /// <summary>
        /// 增加显示列并指定别名
        /// </summary>
        public void AddColumn(string column, string alias)
        {
            columns.Add(string.Format("{0} as {1}", column, alias));
        }

        /// <summary>
        /// 增加升序排序列
        /// </summary>
        public void AddOrder(string column)
        {
            AddOrder(column, false);
        }

        /// <summary>
        /// 增加排序列，desc为true时降序
        /// </summary>
        public void AddOrder(string column, bool desc)
        {
            orders.Add(column);
            orderDesc.Add(desc);
        }

        /// <summary>
        /// Returns the internal list itself, not a copy, so changes made through it alter SQL
        /// generated later.
        /// </summary>
        public IList getColumnList()
        {
            return columns;
        }

        /// <summary>
        /// This is the live list; orderDesc must keep the same length, because Order reads
        /// orderDesc[i] for every entry.
        /// </summary>
        public IList getOrderList()
        {
            return orders;
        }

        #endregion

        #region 条件

        /// <summary>
        /// 等于条件，AND结合
        /// </summary>
        public void AddParam(SqlParameter param)
        {
            AddParam(param, OperType.Equals, false);
        }

        /// <summary>
        /// 按操作符的条件，AND结合
        /// </summary>
        public void AddParam(SqlParameter param, OperType oper)
        {
            AddParam(param, oper, false);
        }

        /// <summary>
        /// 按操作符的条件，isOr为true时以OR与前面的条件结合
        /// </summary>
        public void AddParam(SqlParameter param, OperType oper, bool isOr)
        {
            // The condition uses SourceColumn as the column name, and the passed parameter object
            // is changed in place: its name on collision, and its value and size for Contains.
            string column = param.SourceColumn;
            //同一查询内参数名不能重复
            string name = param.ParameterName;
            // Tries the original name plus 1, 2, and so on; if @Id and @Id1 already exist, @Id1
            // still collides, so the name becomes @Id2.
            for (int i = 1; parameters.Exists(p => p.ParameterName == param.ParameterName); i++)
            {
                param.ParameterName = name + i;
            }
            string sql;
            switch (oper)
            {
                case OperType.Contains:
                    sql = "{0} like {1}";
                    // Wraps the value for LIKE matching anywhere, so abc becomes %abc%. A positive
                    // Size grows by the two added characters, for example from 3 to 5; a Size of 0
                    // is left unchanged.
                    param.Value = "%" + param.Value + "%";
                    if (param.Size > 0)
                    {
                        param.Size += 2;
                    }
                    break;
                case OperType.GreaterThanAndEquals: sql = "{0} >= {1}"; break;
                case OperType.LessThanAndEquals: sql = "{0} <= {1}"; break;
                default: sql = "{0} = {1}"; break;
            }
            parameters.Add(param);
            AddCondition(string.Format(sql, column, param.ParameterName), isOr, 0);
        }

        /// <summary>
        /// 带命名参数的SQL条件（参数名保持不变），AND结合
        /// </summary>
        public void AddParam(string sql, SqlParameter param)
        {
            // The parameter is added unchanged, with no renaming, so its name must match the one
            // in sql and must not clash with this query's other parameters.
            parameters.Add(param);
            AddCondition(sql, false, 0);
        }

        /// <summary>
        /// 不带参数的SQL条件，isOr为true时以OR与前面的条件结合
        /// </summary>
        public void AddParam(string sql, bool isOr)
        {
            AddCondition(sql, isOr, 0);
        }

        /// <summary>
        /// 分组的SQL条件：同组条件在括号内结合（isOr为true时OR，否则AND），整组以AND与其它条件结合
        /// </summary>
        public void AddParam(string sql, bool isOr, int group)
        {
            AddCondition(sql, isOr, group);
        }

        private void AddCondition(string sql, bool isOr, int group)
        {
            conditions.Add(sql);
            conditionOr.Add(isOr);
            conditionGroup.Add(group);
        }

        #endregion

        #region 生成语句

        /// <summary>
        /// 全部条件（不含WHERE），没有条件时为空字符串
        /// </summary>
        private string Where()
        {
            // Builds a left-nested expression in insertion order. With A, then B added with isOr,
            // then C and D in group 1 with D's isOr set, the result is (((A) OR (B)) AND ((C) OR
            // (D))).
            string where = string.Empty;
            // Holds groups already emitted; a whole group is built at its first member, so its
            // later members are skipped.
            List<int> done = new List<int>();
            for (int i = 0; i < conditions.Count; i++)
            {
                int group = conditionGroup[i];
                string item;
                // On the first condition emitted, isOr has no effect because nothing precedes it.
                bool isOr = conditionOr[i];
                if (group == 0)
                {
                    item = conditions[i];
                }
                else if (done.Contains(group))
                {
                    continue;
                }
                else
                {
                    done.Add(group);
                    List<string> parts = new List<string>();
                    // Gathers all members of the group from here to the end, so the group takes
                    // the position of its first member; that member's isOr is ignored inside the
                    // brackets.
                    for (int j = i; j < conditions.Count; j++)
                    {
                        if (conditionGroup[j] == group)
                        {
                            if (parts.Count > 0)
                            {
                                parts.Add(conditionOr[j] ? "OR" : "AND");
                            }
                            parts.Add("(" + conditions[j] + ")");
                        }
                    }
                    item = string.Join(" ", parts.ToArray());
                    isOr = false;
                }
                where = where == string.Empty
                    ? string.Format("({0})", item)
                    : string.Format("({0} {1} ({2}))", where, isOr ? "OR" : "AND", item);
            }
            return where;
        }

        private string Order(bool sortKey, bool reverse)
        {
            List<string> list = new List<string>();
            for (int i = 0; i < orders.Count; i++)
            {
                // desc != reverse flips the direction when reversed, so a descending column prints
                // ASC in the reversed order. With sortKey set, the second sort column is written
                // as SortKey1.
                list.Add(string.Format("{0} {1}", sortKey ? "SortKey" + i : orders[i], orderDesc[i] != reverse ? "DESC" : "ASC"));
            }
            return string.Join(",", list.ToArray());
        }

        /// <summary>
        /// 完整的查询语句
        /// </summary>
        public string ToSql()
        {
            // WHERE is added only when Where returns text, and ORDER BY only when sort columns
            // exist.
            string sql = string.Format("SELECT {0} FROM {1}", ToFastColumn(), ToFastFrom());
            string where = Where();
            if (where != string.Empty)
            {
                sql += " WHERE " + where;
            }
            if (orders.Count > 0)
            {
                sql += " ORDER BY " + Order(false, false);
            }
            return sql;
        }

        /// <summary>
        /// 全部条件的参数
        /// </summary>
        public List<SqlParameter> ToParameter()
        {
            // The list is new but holds the same SqlParameter objects, so adding to it leaves this
            // query unchanged.
            return new List<SqlParameter>(parameters);
        }

        /// <summary>
        /// 分页外层查询的显示列
        /// </summary>
        public string ToFastColumn()
        {
            return string.Join(",", columns.ToArray());
        }

        /// <summary>
        /// 分页内层查询中与主键一起选出的排序列，以SortKey0、SortKey1…命名
        /// </summary>
        public string ToFastOrderColumn()
        {
            List<string> list = new List<string>();
            for (int i = 0; i < orders.Count; i++)
            {
                // Uses the same index i as Order, so each SortKeyN alias here matches the SortKeyN
                // that ToFastOrder sorts by.
                list.Add(string.Format("{0} as SortKey{1}", orders[i], i));
            }
            return string.Join(",", list.ToArray());
        }

        /// <summary>
        /// 主表及连接
        /// </summary>
        public string ToFastFrom()
        {
            return from.ToString();
        }

        /// <summary>
        /// 条件（不含WHERE）
        /// </summary>
        public string ToFastWhere()
        {
            return Where();
        }

        /// <summary>
        /// 分页排序（内层与外层查询都可用的SortKey列）
        /// </summary>
        public string ToFastOrder()
        {
            return Order(true, false);
        }

        /// <summary>
        /// 分页取末页数据用的反向排序
        /// </summary>
        public string ToFastPageOrder()
        {
            return Order(true, true);
        }

        /// <summary>
        /// 外层查询的连接部分（主表由FastPageInfo连接）
        /// </summary>
        public string ToFastShowFrom()
        {
            return from.ToJoin();
        }

        #endregion
    }
}
