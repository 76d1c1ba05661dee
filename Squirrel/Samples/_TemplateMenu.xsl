<?xml version="1.0" encoding="UTF-8"?>
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
<!-- name:Menu -->
  <!-- Menu template: _Menu.xml (menu/node) to a nested HTML list. -->
  <xsl:output method="html" encoding="UTF-8"/>

  <xsl:template match="/menu">
    <html>
      <head></head>
      <body>
        <ul class="menu"><xsl:apply-templates select="node"/></ul>
      </body>
    </html>
  </xsl:template>

  <xsl:template match="node">
    <li>
      <xsl:choose>
        <xsl:when test="string(@file)"><a href="{@file}"><xsl:value-of select="@title"/></a></xsl:when>
        <xsl:otherwise><xsl:value-of select="@title"/></xsl:otherwise>
      </xsl:choose>
      <xsl:if test="node"><ul><xsl:apply-templates select="node"/></ul></xsl:if>
    </li>
  </xsl:template>
</xsl:stylesheet>
