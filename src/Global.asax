<%@ Application Inherits="GeocodingService.MvcApplication" %>
