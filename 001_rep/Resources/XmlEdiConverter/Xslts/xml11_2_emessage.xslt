<?xml version="1.0" encoding="utf-8"?>
<!-- Stand-in for the published xml11_2_emessage.xslt: XML11 -> Emessage, the same tree in the namespace of the
     letter's type and version, with Edifact renamed Emessage. One copy serves every date: the namespace is read
     from the address it was loaded from (parameter stylesheet, .../xslts/<date>/edi2xml/... -> .../schemas/<date>/).
     A letter whose UNH has no type gets a FEJL. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:param name="stylesheet" select="'http://rep.oio.dk/lorbetec.dk/xml/xslts/2004/06/01/edi2xml/xml11_2_emessage.xslt'"/>
  <xsl:variable name="ns" select="concat(substring-before($stylesheet, 'xslts/'), 'schemas/', substring-before(substring-after($stylesheet, 'xslts/'), 'edi2xml/'))"/>
  <xsl:template match="/Edifact">
    <xsl:element name="Emessage" namespace="{$ns}">
      <xsl:copy-of select="@*"/>
      <xsl:apply-templates/>
    </xsl:element>
  </xsl:template>
  <xsl:template match="*">
    <xsl:if test="self::Brev and not(string(UNH/Elm[2]/SubElm[1]))">
      <xsl:element name="FEJL" namespace="{$ns}"><xsl:copy-of select="UNH/@linie | UNH/@position"/>Der er ikke angivet en brevtype i UNH</xsl:element>
    </xsl:if>
    <xsl:element name="{local-name()}" namespace="{$ns}">
      <xsl:copy-of select="@*"/>
      <xsl:apply-templates/>
    </xsl:element>
  </xsl:template>
</xsl:stylesheet>
