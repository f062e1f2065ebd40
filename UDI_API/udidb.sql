-- The udidb schema. Tables have no primary key: archived rows repeat a product's key with an "S"
-- in front, and rows come back in the order written.
CREATE TABLE IF NOT EXISTS product_list (
  PRODUCT_PK_UNITPACKAGE VARCHAR(64) NOT NULL,
  UOUUDI VARCHAR(64),
  PRODUCT_COMMON_NAME VARCHAR(255),
  MODEL_NAME VARCHAR(255),
  tag VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE IF NOT EXISTS product_detail (
  PRODUCT_PK_UNITPACKAGE VARCHAR(64) NOT NULL,
  UDI VARCHAR(255),
  depth INT,
  NOTE VARCHAR(255),
  QUANTITY INT,
  UnitsInPackage INT,
  UnitsInPerPackage INT,
  numDetail INT,
  Detail1 VARCHAR(64),
  Detail2 VARCHAR(64),
  Detail3 VARCHAR(64),
  Detail4 VARCHAR(64),
  Detail5 VARCHAR(64),
  Detail6 VARCHAR(64),
  tag VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE IF NOT EXISTS udisubmit (
  UDI VARCHAR(255) NOT NULL,
  variable VARCHAR(64),
  count INT,
  user VARCHAR(64),
  tag TEXT,
  date DATETIME DEFAULT CURRENT_TIMESTAMP,
  INDEX (UDI)
) DEFAULT CHARSET = utf8mb4;

-- The print log: a row per printed code.
CREATE TABLE IF NOT EXISTS udiprint (
  UDI VARCHAR(255) NOT NULL,
  count INT DEFAULT 1,
  lotidx INT DEFAULT 0,
  date DATETIME DEFAULT CURRENT_TIMESTAMP,
  user VARCHAR(64),
  tag VARCHAR(255),
  remark VARCHAR(255),
  INDEX (UDI)
) DEFAULT CHARSET = utf8mb4;
