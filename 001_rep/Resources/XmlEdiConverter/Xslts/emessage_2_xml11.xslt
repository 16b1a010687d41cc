<?xml version="1.0" encoding="utf-8"?>
<!-- Stand-in for the published emessage_2_xml11.xslt: Emessage -> XML11, the same tree without namespace and with
     Emessage renamed Edifact; FEJL elements stay where they are. One copy serves every date. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:template match="/*[local-name() = 'Emessage']">
    <Edifact>
      <xsl:copy-of select="@*"/>
      <xsl:apply-templates/>
    </Edifact>
  </xsl:template>
  <xsl:template match="*">
    <xsl:element name="{local-name()}">
      <xsl:copy-of select="@*"/>
      <xsl:apply-templates/>
    </xsl:element>
  </xsl:template>
</xsl:stylesheet>
