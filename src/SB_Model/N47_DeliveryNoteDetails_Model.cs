/*
 * Holds one delivery-note line as plain get/set properties over private fields, with no
 * validation, defaults or computed values; any link to a note or a project exists only through the
 * Guid values a caller stores.
 */
using System;

namespace SB_Model
{
	/// <summary>
	/// 数据表“N47_DeliveryNoteDetails”模型
	/// </summary>
	public class N47_DeliveryNoteDetails_Model
	{
		private Guid _dnd_id;
		/// <summary>
		/// Guid of the same type as N47_DeliveryNote_Model.dn_id; nothing here checks that such a
		/// note exists, and it reads Guid.Empty until assigned.
		/// </summary>
		private Guid _dnd_dnid;
		private int _dnd_index;
		private Guid _dnd_pid;
		private string _dnd_spe;
		private string _dnd_unit;
		/// <summary>
		/// Plain int, so the quantity is never null: an unset line reads 0, and negative values are
		/// kept as given.
		/// </summary>
		private int _dnd_quantity;
		/// <summary>
		/// Non-nullable decimal backing dnd_unitPrice, so an unpriced line reads 0m rather than
		/// null.
		/// </summary>
		private decimal _dnd_unitprice;
		
		/// <summary>
		/// 送货单详情编号
		/// </summary>
		public Guid dnd_id
		{
			get{ return this._dnd_id; }
			set{ this._dnd_id = value; }
		}	
		/// <summary>
		/// 送货单编码
		/// </summary>
		public Guid dnd_dnid
		{
			get{ return this._dnd_dnid; }
			set{ this._dnd_dnid = value; }
		}	
		/// <summary>
		/// 排序
		/// </summary>
		public int dnd_index
		{
			get{ return this._dnd_index; }
			set{ this._dnd_index = value; }
		}	
		/// <summary>
		/// 项目编码
		/// </summary>
		public Guid dnd_pid
		{
			get{ return this._dnd_pid; }
			set{ this._dnd_pid = value; }
		}	
		/// <summary>
		/// 规格或型号
		/// </summary>
		public string dnd_spe
		{
			get{ return this._dnd_spe; }
			set{ this._dnd_spe = value; }
		}	
		/// <summary>
		/// 数量单位
		/// </summary>
		public string dnd_unit
		{
			get{ return this._dnd_unit; }
			set{ this._dnd_unit = value; }
		}	
		/// <summary>
		/// 送货数量
		/// </summary>
		public int dnd_quantity
		{
			get{ return this._dnd_quantity; }
			set{ this._dnd_quantity = value; }
		}	
		/// <summary>
		/// 单价
		/// </summary>
		public decimal dnd_unitPrice
		{
			get{ return this._dnd_unitprice; }
			set{ this._dnd_unitprice = value; }
		}	
		
	}
}
