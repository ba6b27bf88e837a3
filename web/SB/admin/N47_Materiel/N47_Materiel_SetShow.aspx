<%@ Page Language="C#" AutoEventWireup="true" CodeFile="N47_Materiel_SetShow.aspx.cs" Inherits="SB_admin_N47_Materiel_N47_Materiel_SetShow" %>
