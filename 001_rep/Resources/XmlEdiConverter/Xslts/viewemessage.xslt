<?xml version="1.0" encoding="utf-8"?>
<!-- Stand-in for the published viewemessage.xslt: each letter of an Emessage as a heading and its segments as
     EDIFACT lines. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html"/>
  <xsl:template match="/">
    <html>
      <body>
        <xsl:for-each select="*/*[local-name() = 'Brev']">
          <h1><xsl:value-of select="*[local-name() = 'UNH']/*[2]/*[1]"/></h1>
          <pre><xsl:apply-templates select=".//*[*[local-name() = 'Elm']]"/></pre>
        </xsl:for-each>
      </body>
    </html>
  </xsl:template>
  <xsl:template match="*">
    <xsl:value-of select="local-name()"/>
    <xsl:for-each select="*[local-name() = 'Elm']">+<xsl:for-each select="*"><xsl:if test="position() > 1">:</xsl:if><xsl:value-of select="."/></xsl:for-each></xsl:for-each>
    <xsl:text>'&#10;</xsl:text>
  </xsl:template>
</xsl:stylesheet>
