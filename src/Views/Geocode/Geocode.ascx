<%@ Control Inherits="System.Web.Mvc.ViewUserControl" %>
<% if (Model == null) { %><%: TempData["message"] %><% } else { %>
<p><%: ViewData["DataCount"] %> records geocoded.</p>
<table>
<% foreach (IDictionary record in (IEnumerable)Model) { %>
<tr><% foreach (var value in record.Values) { %><td><%: value %></td><% } %></tr>
<% } %>
</table>
<% } %>
