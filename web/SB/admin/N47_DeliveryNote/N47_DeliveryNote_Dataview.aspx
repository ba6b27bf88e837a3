<%@ Page Language="C#" AutoEventWireup="true" CodeFile="N47_DeliveryNote_Dataview.aspx.cs" Inherits="SB_admin_N47_DeliveryNote_N47_DeliveryNote_Dataview" %>
