<%@ Page Inherits="System.Web.Mvc.ViewPage" %>
<%: TempData["message"] %>
