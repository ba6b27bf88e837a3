<%@ Page Language="C#" AutoEventWireup="true" Src="N47_Program_Dataview.aspx.cs" Inherits="SB_admin_N47_Program_N47_Program_Dataview" %>
