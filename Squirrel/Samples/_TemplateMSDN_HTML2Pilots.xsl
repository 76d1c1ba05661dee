<?xml version="1.0" encoding="UTF-8"?>
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
<!-- name:"MSDN for HTML export" -->
  <!-- Files template for the HTML export: the MSDN page without breadcrumbs, since the
       container's menu gives the navigation. -->
  <xsl:import href="_TemplateMSDN.xsl"/>
  <xsl:output method="html" encoding="UTF-8"/>
  <xsl:template match="/xml"><xsl:apply-imports/></xsl:template>
  <xsl:template match="breadcumbs"/>
</xsl:stylesheet>
