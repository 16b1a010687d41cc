<?xml version="1.0" encoding="utf-8"?>
<!-- Stand-in for the published showemessage.xslt: every segment of an Emessage as a table row, the segment name
     first and then one cell per element. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html"/>
  <xsl:template match="/">
    <html>
      <body>
        <table>
          <xsl:for-each select="//*[*[local-name() = 'Elm']]">
            <tr>
              <th><xsl:value-of select="local-name()"/></th>
              <xsl:for-each select="*[local-name() = 'Elm']"><td><xsl:value-of select="."/></td></xsl:for-each>
            </tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
