<%@ Page Inherits="System.Web.Mvc.ViewPage" %>
<p><%: TempData["message"] %></p>
<form method="post" enctype="multipart/form-data"><input type="file" name="file"> <input type="submit" value="Upload"></form>
<button onclick="fetch('Geocode').then(r => r.text()).then(h => result.innerHTML = h)">Geocode</button>
<div id="result"></div>
