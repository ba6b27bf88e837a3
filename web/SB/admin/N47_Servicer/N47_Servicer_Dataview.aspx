<%@ Page Language="C#" AutoEventWireup="true" CodeFile="N47_Servicer_Dataview.aspx.cs" Inherits="SB_admin_N47_Servicer_N47_Servicer_Dataview" %>
