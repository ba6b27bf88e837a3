<%@ Page Language="C#" AutoEventWireup="true" CodeFile="N47_Photographer_Dataview.aspx.cs" Inherits="SB_admin_N47_Photographer_N47_Photographer_Dataview" %>
