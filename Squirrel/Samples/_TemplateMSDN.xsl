<?xml version="1.0" encoding="UTF-8"?>
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
<!-- name:MSDN -->
  <!-- Files template: a topic (xml/file) to an HTML page. -->
  <xsl:output method="html" encoding="UTF-8"/>

  <xsl:template match="/xml">
    <html>
      <head>
        <title><xsl:value-of select="file/title"/></title>
        <link href="_TemplateMSDN_files/msdn.css" rel="stylesheet" type="text/css"/>
      </head>
      <body>
        <xsl:apply-templates select="file"/>
      </body>
    </html>
  </xsl:template>

  <xsl:template match="file">
    <xsl:apply-templates select="breadcumbs"/>
    <h1><xsl:value-of select="title"/></h1>
    <xsl:apply-templates select="descriptionarticle"/>
    <xsl:apply-templates select="signature/*"/>
    <xsl:if test="exceptions/exception">
      <h4>Exceptions</h4>
      <table class="list">
        <xsl:for-each select="exceptions/exception">
          <tr><td class="term"><xsl:call-template name="typelink"/></td><td><xsl:apply-templates/></td></tr>
        </xsl:for-each>
      </table>
    </xsl:if>
    <xsl:if test="remarks/node()">
      <h4>Remarks</h4>
      <xsl:apply-templates select="remarks/node()"/>
    </xsl:if>
    <xsl:for-each select="samples/sample">
      <h4>Example: <xsl:value-of select="sampletitle"/></h4>
      <pre class="code" title="{@lang}"><xsl:value-of select="samplecode"/></pre>
    </xsl:for-each>
    <xsl:if test="seealso/ref">
      <h4>See Also</h4>
      <p>
        <xsl:for-each select="seealso/ref">
          <a href="{@file}"><xsl:value-of select="@caption"/></a>
          <xsl:if test="position() != last()"> | </xsl:if>
        </xsl:for-each>
      </p>
    </xsl:if>
  </xsl:template>

  <xsl:template match="breadcumbs">
    <div class="breadcumbs"><xsl:apply-templates/></div>
  </xsl:template>

  <!-- Signature: class, struct, interface, enum, union, function, delegate, property, variable, event. -->
  <xsl:template match="signature/*">
    <pre class="syntax"><xsl:for-each select="mod1[string()]|mod2[string()]"><xsl:value-of select="concat(., ' ')"/></xsl:for-each>
      <xsl:if test="not(self::function or self::property or self::variable or self::delegate or self::event)"><xsl:value-of select="concat(name(), ' ')"/></xsl:if>
      <xsl:if test="self::delegate">delegate </xsl:if>
      <xsl:if test="self::event">event </xsl:if>
      <xsl:if test="string(return/@type) or string(type)"><xsl:value-of select="concat(return/@type, type, ' ')"/></xsl:if>
      <xsl:value-of select="name"/>
      <xsl:if test="parameters">(<xsl:for-each select="parameters/parameter"><xsl:value-of select="concat(@type, ' ', @name)"/><xsl:if test="position() != last()">, </xsl:if></xsl:for-each>)</xsl:if>
      <xsl:if test="@access"> { <xsl:if test="@access != 'write'">get; </xsl:if><xsl:if test="@access != 'read'">set; </xsl:if>}</xsl:if>
      <xsl:if test="bases/base"> : <xsl:for-each select="bases/base"><xsl:value-of select="@type"/><xsl:if test="position() != last()">, </xsl:if></xsl:for-each></xsl:if>
    </pre>
    <xsl:if test="parameters/parameter">
      <h4>Parameters</h4>
      <dl>
        <xsl:for-each select="parameters/parameter">
          <dt><i><xsl:value-of select="@name"/></i> (<xsl:call-template name="typelink"/>)</dt>
          <dd><xsl:value-of select="."/></dd>
        </xsl:for-each>
      </dl>
    </xsl:if>
    <xsl:if test="bases/base">
      <h4>Bases</h4>
      <p><xsl:for-each select="bases/base"><xsl:call-template name="typelink"/><xsl:text> </xsl:text></xsl:for-each></p>
    </xsl:if>
    <xsl:if test="type">
      <h4>Type</h4>
      <p><xsl:for-each select="type"><xsl:call-template name="typelink"><xsl:with-param name="t" select="."/></xsl:call-template></xsl:for-each></p>
    </xsl:if>
    <xsl:if test="return">
      <h4>Return Value</h4>
      <p><xsl:for-each select="return"><xsl:call-template name="typelink"/></xsl:for-each></p>
      <xsl:apply-templates select="return/node()"/>
    </xsl:if>
  </xsl:template>

  <!-- A type name, linked to its topic when the element has a file. -->
  <xsl:template name="typelink">
    <xsl:param name="t" select="@type"/>
    <xsl:choose>
      <xsl:when test="string(@file)"><a href="{@file}"><xsl:value-of select="$t"/></a></xsl:when>
      <xsl:otherwise><xsl:value-of select="$t"/></xsl:otherwise>
    </xsl:choose>
  </xsl:template>

  <!-- Article markup (description, remarks, return and exception texts). -->
  <xsl:template match="descriptionarticle"><div class="description"><xsl:apply-templates/></div></xsl:template>
  <xsl:template match="text"><xsl:value-of select="."/></xsl:template>
  <xsl:template match="link"><a href="{@file}"><xsl:apply-templates/></a></xsl:template>
  <xsl:template match="codesnip"><pre class="code"><xsl:value-of select="."/></pre></xsl:template>
  <xsl:template match="p|b|i|u|br|ul|ol|li|table|tr|td|th|img|blockquote|font">
    <xsl:copy><xsl:copy-of select="@*"/><xsl:apply-templates/></xsl:copy>
  </xsl:template>
</xsl:stylesheet>
