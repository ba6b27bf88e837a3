<%@ Page Language="C#" AutoEventWireup="true" CodeFile="N47_Dispatch_Dataview.aspx.cs" Inherits="SB_admin_N47_Dispatch_N47_Dispatch_Dataview" %>
