/*
 * Holds one print job for a project: its identity, numbering, job specification as free text, two
 * optional prices, creation time and processor, all as unchecked get/set properties. The sizes,
 * counts and delivery details are strings, so any arithmetic or validation on them has to happen
 * in the caller.
 */
using System;

namespace SB_Model
{
	/// <summary>
	/// 数据表“N47_PrintForm”模型
	/// </summary>
	public class N47_PrintForm_Model
	{
		private Guid _pf_id;
		/// <summary>
		/// Guid of the same type as N47_Project_Model.p_id; it reads Guid.Empty until assigned.
		/// </summary>
		private Guid _pf_pid;
		/// <summary>
		/// Sort position only: there are no uniqueness or range checks, so duplicate or negative
		/// values are kept as given.
		/// </summary>
		private int _pf_index;
		/// <summary>
		/// pf_number is a string separate from the integer pf_index, and nothing here keeps the two
		/// in step.
		/// </summary>
		private string _pf_number;
		private string _pf_name;
		private string _pf_size;
		/// <summary>
		/// Both counts are strings, so pf_sumAmout is not computed from pf_amount: a caller
		/// totalling "500" and "300" must parse each one to get 800, then store "800" itself.
		/// </summary>
		private string _pf_amount;
		private string _pf_sumamout;
		private string _pf_cover;
		private string _pf_insidepages;
		private string _pf_other;
		private string _pf_bindingstyle;
		private string _pf_delivery;
		private string _pf_deliverymode;
		private string _pf_note;
		/// <summary>
		/// Non-nullable, so a form built without a creation time reads DateTime.MinValue.
		/// </summary>
		private DateTime _pf_cdate;
		/// <summary>
		/// Both prices are decimal?, so null means "not priced" and stays distinct from 0m; check
		/// HasValue before adding them, because null + 10m gives null.
		/// </summary>
		private decimal? _pf_money;
		private decimal? _pf_moneyP;
		private string _pf_ProcessingCompany;
		
		/// <summary>
		/// 印刷单编码
		/// </summary>
		public Guid pf_id
		{
			get{ return this._pf_id; }
			set{ this._pf_id = value; }
		}	
		/// <summary>
		/// 项目编码
		/// </summary>
		public Guid pf_pid
		{
			get{ return this._pf_pid; }
			set{ this._pf_pid = value; }
		}	
		/// <summary>
		/// 序号
		/// </summary>
		public int pf_index
		{
			get{ return this._pf_index; }
			set{ this._pf_index = value; }
		}	
		/// <summary>
		/// 编号
		/// </summary>
		public string pf_number
		{
			get{ return this._pf_number; }
			set{ this._pf_number = value; }
		}	
		/// <summary>
		/// 名称
		/// </summary>
		public string pf_name
		{
			get{ return this._pf_name; }
			set{ this._pf_name = value; }
		}	
		/// <summary>
		/// 尺寸
		/// </summary>
		public string pf_size
		{
			get{ return this._pf_size; }
			set{ this._pf_size = value; }
		}	
		/// <summary>
		/// 印数
		/// </summary>
		public string pf_amount
		{
			get{ return this._pf_amount; }
			set{ this._pf_amount = value; }
		}	
		/// <summary>
		/// 印数总数
		/// </summary>
		public string pf_sumAmout
		{
			get{ return this._pf_sumamout; }
			set{ this._pf_sumamout = value; }
		}	
		/// <summary>
		/// 封面
		/// </summary>
		public string pf_cover
		{
			get{ return this._pf_cover; }
			set{ this._pf_cover = value; }
		}	
		/// <summary>
		/// 内页
		/// </summary>
		public string pf_insidePages
		{
			get{ return this._pf_insidepages; }
			set{ this._pf_insidepages = value; }
		}	
		/// <summary>
		/// 其他
		/// </summary>
		public string pf_other
		{
			get{ return this._pf_other; }
			set{ this._pf_other = value; }
		}	
		/// <summary>
		/// 装订方式
		/// </summary>
		public string pf_bindingStyle
		{
			get{ return this._pf_bindingstyle; }
			set{ this._pf_bindingstyle = value; }
		}	
		/// <summary>
		/// 交货形式
		/// </summary>
		public string pf_delivery
		{
			get{ return this._pf_delivery; }
			set{ this._pf_delivery = value; }
		}	
		/// <summary>
		/// 运送方式
		/// </summary>
		public string pf_deliveryMode
		{
			get{ return this._pf_deliverymode; }
			set{ this._pf_deliverymode = value; }
		}	
		/// <summary>
		/// 备注
		/// </summary>
		public string pf_note
		{
			get{ return this._pf_note; }
			set{ this._pf_note = value; }
		}	
		/// <summary>
		/// 创建时间
		/// </summary>
		public DateTime pf_cdate
		{
			get{ return this._pf_cdate; }
			set{ this._pf_cdate = value; }
		}	
		/// <summary>
		/// 成品价格
		/// </summary>
		public decimal? pf_money
		{
			get{ return this._pf_money; }
			set{ this._pf_money = value; }
		}	
		/// <summary>
		/// 印前价格
		/// </summary>
		public decimal? pf_moneyP
		{
			get{ return this._pf_moneyP; }
			set{ this._pf_moneyP = value; }
		}	
		/// <summary>
		/// 加工厂或内部处理情况
		/// </summary>
		public string pf_ProcessingCompany
		{
			get{ return this._pf_ProcessingCompany; }
			set{ this._pf_ProcessingCompany = value; }
		}	
		
	}
}
