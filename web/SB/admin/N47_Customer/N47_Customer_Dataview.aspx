<%@ Page Language="C#" AutoEventWireup="true" CodeFile="N47_Customer_Dataview.aspx.cs" Inherits="SB_admin_N47_Customer_N47_Customer_Dataview" %>
